using System;
using UnityGameEngine.Display;

namespace CrusadersGame.GameScreen
{
    public class MonsterAdditionalGraphicLayer : Drawable
    {
        public void Init(GraphicDef def, Monster owner) { throw new NotImplementedException(); }
        public void Clear() { throw new NotImplementedException(); }
    }
}

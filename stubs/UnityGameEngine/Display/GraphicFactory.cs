// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;

namespace UnityGameEngine.Display
{
    public class GraphicFactory
    {
        public static GraphicFactory Instance { get; set; }
        public GraphicDef GetGraphicDefByID(int id) { throw new NotImplementedException(); }
        public GraphicDef GetGraphicDefByName(string name) { throw new NotImplementedException(); }
        public void UnloadGraphicDef(GraphicDef def) { throw new NotImplementedException(); }
    }
}

// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System.Collections.Generic;

namespace UnityGameEngine.Display
{
    public class GraphicDef
    {
        public int ID { get; set; }
        public List<GraphicSequence> Sequences { get; set; }
    }
}

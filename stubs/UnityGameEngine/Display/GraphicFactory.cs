// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System.Collections.Generic;

namespace UnityGameEngine.Display
{
    /// <summary>
    /// Registry of graphics: hands out a blank placeholder for any id or name and keeps it until
    /// it is unloaded. A name gets its own negative id, the same one each time.
    /// </summary>
    public class GraphicFactory
    {
        private readonly Dictionary<int, GraphicDef> byId = new Dictionary<int, GraphicDef>();
        private readonly Dictionary<string, GraphicDef> byName = new Dictionary<string, GraphicDef>();
        private readonly Dictionary<string, int> nameIds = new Dictionary<string, int>();
        private int nextNameId = -1;

        private GraphicFactory()
        {
        }

        public static GraphicFactory Instance { get; } = new GraphicFactory();

        public GraphicDef GetGraphicDefByID(int id)
        {
            GraphicDef def;
            if (!byId.TryGetValue(id, out def))
            {
                def = GraphicDef.CreatePlaceholder(id);
                byId[id] = def;
            }
            return def;
        }

        /// <summary>Graphic by name; never null here (an unknown name gets a placeholder).</summary>
        public GraphicDef GetGraphicDefByName(string name)
        {
            GraphicDef def;
            if (!byName.TryGetValue(name, out def))
            {
                int id;
                if (!nameIds.TryGetValue(name, out id))
                {
                    id = nextNameId--;
                    nameIds[name] = id;
                }
                def = GraphicDef.CreatePlaceholder(id);
                def.Name = name;
                byName[name] = def;
                byId[id] = def;
            }
            return def;
        }

        /// <summary>Forgets the graphic; asking again gives a fresh placeholder.</summary>
        public void UnloadGraphicDef(GraphicDef def)
        {
            GraphicDef kept;
            if (byId.TryGetValue(def.ID, out kept) && kept == def)
            {
                byId.Remove(def.ID);
            }
            List<string> names = new List<string>();
            foreach (KeyValuePair<string, GraphicDef> pair in byName)
            {
                if (pair.Value == def)
                {
                    names.Add(pair.Key);
                }
            }
            foreach (string name in names)
            {
                byName.Remove(name);
            }
        }
    }
}

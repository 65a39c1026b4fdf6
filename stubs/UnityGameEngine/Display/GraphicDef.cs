// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System.Collections.Generic;

namespace UnityGameEngine.Display
{
    /// <summary>A graphic of the GraphicFactory; the stand-in's are blank placeholders.</summary>
    public class GraphicDef
    {
        /// <summary>Sequences of a placeholder graphic.</summary>
        private const int PlaceholderSequences = 10;

        /// <summary>Frames of each sequence of a placeholder graphic.</summary>
        private const int PlaceholderFrames = 10;

        /// <summary>Width and height of each frame of a placeholder graphic, in px.</summary>
        private const int PlaceholderSize = 100;

        private readonly List<GraphicSequence> sequences = new List<GraphicSequence>();

        public int ID { get; set; }

        /// <summary>Engine use: the name the graphic was asked for by, null for one asked for by id.</summary>
        internal string Name { get; set; }

        public List<GraphicSequence> Sequences { get { return sequences; } }

        /// <summary>Engine use: a blank placeholder of 10 sequences of 10 frames of 100 x 100 px.</summary>
        internal static GraphicDef CreatePlaceholder(int id)
        {
            GraphicDef def = new GraphicDef();
            def.ID = id;
            for (int i = 0; i < PlaceholderSequences; i++)
            {
                def.sequences.Add(new GraphicSequence(PlaceholderFrames, PlaceholderSize, PlaceholderSize));
            }
            return def;
        }
    }
}

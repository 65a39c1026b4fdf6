using System;
using UnityGameEngine.Core;

// The host's part: Unity would run the frames; here each line of input runs one frame, and the end of input ends the run.
internal static class Program
{
    private static void Main()
    {
        while (Console.ReadLine() != null)
        {
            EnterFrameManager.Instance.RunFrame(1f / 30f);
        }
    }
}

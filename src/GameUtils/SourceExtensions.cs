using System;
using CrusadersGame.Effects;

namespace CrusadersGame.GameUtils
{
    public static class SourceExtensions
    {
        public static T GetThisAs<T>(this IEffectSource source) where T : class { throw new NotImplementedException(); }
    }
}

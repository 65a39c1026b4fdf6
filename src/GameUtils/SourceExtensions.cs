using CrusadersGame.Effects;

namespace CrusadersGame.GameUtils
{
    public static class SourceExtensions
    {
        /// <summary>The source itself when it is a T, else what it gives as a T, else null.</summary>
        public static T GetThisAs<T>(this IEffectSource source) where T : class
        {
            T self = source as T;
            if (self != null)
            {
                return self;
            }
            ISource<T> view = source as ISource<T>;
            return view != null ? view.GetAs() : null;
        }
    }
}

using System;

namespace UniteAudioCameraHubModule.Annotations
{
    /// <summary>
    /// Indicated that the method invocation prompts the properites of the object to be notified.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
        public NotifyPropertyChangedInvocatorAttribute()
        {
        }

        public NotifyPropertyChangedInvocatorAttribute([NotNull] string parameterName) => ParameterName = parameterName;

        [CanBeNull]
        public string ParameterName { get; private set; }
    }
}

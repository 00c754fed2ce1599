using System;

namespace Mp3Cutter.Views.Settings
{
    /// <summary>
    /// The German text of a Language property, beside its English DefaultValue.
    /// Language.WriteLanguageFiles writes it into de.lang.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class GermanAttribute : Attribute
    {
        public GermanAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; private set; }
    }
}

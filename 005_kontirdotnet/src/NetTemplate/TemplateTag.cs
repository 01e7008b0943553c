/*
 * Holds a mutable pair of strings, a tag and its value, and raises TagChanged or ValueChanged
 * after a setter stores a different string; each event fires after its field is updated, so
 * handlers read the new value.
 */
using System;

namespace NetTemplate
{

    public class TemplateTag
    {

        private string _tag;
        public event EventHandler TagChanged;
        private string _value;
        public event EventHandler ValueChanged;

        public TemplateTag()
        {
            _tag = string.Empty;
            _value = string.Empty;
        }
        /// <summary>
        /// Stores the arguments as given, null included, without raising either event.
        /// </summary>
        public TemplateTag(string Tag, string Value)
        {
            _tag = Tag;
            _value = Value;
        }

        protected virtual void OnTagChanged()
        {
            // The null check skips raising when nobody has subscribed.
            if (TagChanged != null) TagChanged(this, EventArgs.Empty);
        }

        public string Tag
        {
            get
            {
                return _tag;
            }

            set
            {
                if (_tag != value)
                {
                    _tag = value;
                    OnTagChanged();
                }
            }
        }

        protected virtual void OnValueChanged()
        {
            if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
        }

        public string Value
        {
            get
            {
                return _value;
            }

            set
            {
                // Comparison is by string content, so assigning an equal string raises nothing.
                if (_value != value)
                {
                    _value = value;
                    OnValueChanged();
                }
            }
        }

    }
}

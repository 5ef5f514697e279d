/*
 * Option pairs a menu label with a value, and the value decides what selecting it does: an enum
 * steps to its next member and wraps around, an IOptionTrigger gets OnSelect called, and any other
 * value does nothing. Options keys Option objects by name in an OrderedDictionary, so callers can
 * fetch an entry by its label or walk the menu by position from 0 to Count - 1. The Switch enum
 * gives on/off settings a value for Select to cycle.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Specialized;

namespace RubiksCube
{
    /// <summary>
    /// A single entry of an options menu
    /// </summary>
    public sealed class Option
    {
        #region Member Data

        // Private Instances
        private readonly string name;
        /// <summary>
        /// Its runtime type picks the Select behaviour; a null value, as plain menu commands use,
        /// makes the option inert.
        /// </summary>
        private object value;
        /// <summary>
        /// Volatile, so a flag written on one thread is read fresh on another; a disabled option
        /// ignores Select.
        /// </summary>
        private volatile bool enabled = true;
        private volatile bool visible = true;

        #endregion

        #region Constructors

        public Option(string name, object value)
        {
            this.name = name;
            this.value = value;
        }
        #endregion

        #region Properties
        /// <summary>
        /// weather the option is showed
        /// </summary>
        public bool Visible
        {
            get 
            { 
                return this.visible; 
            }
            set 
            { 
                this.visible = value; 
            }
        }

        /// <summary>
        /// Whether the option is greyed out
        /// </summary>
        public bool Enabled
        {
            get 
            { 
                return this.enabled; 
            }
            set 
            { 
                this.enabled = value; 
            }
        }
        /// <summary>
        /// Returns the name of the option
        /// </summary>
        public string Name
        {
            get 
            { 
                return this.name; 
            }
        }
        /// <summary>
        /// Returns the set value
        /// </summary>
        public object Value
        { 
            get 
            { 
                return this.value; 
            }
            set
            { 
                this.value = value; 
            }
        }
        #endregion

        #region Utility

        public void Select()
        {
            if (!enabled)
            {
                return;
            }
            // Finds the current value's position among the enum's members, then moves one on; e.g.
            // with Switch, On at position 0 becomes Off, and Off at position 1, the last, wraps
            // back to On.
            if (this.value is Enum)
            {
                Enum[] enums = Util.GetEnumValues(this.value.GetType());
                int c = 0;
                foreach (object o in enums)
                {
                    if (o.Equals(this.value))
                    {
                        break;
                    }
                    c++;
                }
                if (c == enums.Length - 1)
                {
                    this.value = enums.GetValue(0);
                }
                else
                {
                    this.value = enums.GetValue(c + 1);
                }
                // Music volume is re-applied only after the value has moved, so SoundProxy sees
                // the new setting.
                if (this.name == MainOptions.MusicOption)
                {
                    SoundProxy.SetMusicVolume();
                }
            }
            else
            {
                if (this.value is IOptionTrigger)
                {
                    (this.value as IOptionTrigger).OnSelect();
                }
            }
        }

        /// <summary>
        /// Enum options show their current value, e.g. "Name:Off"; other options show only the
        /// name, such as "Resume".
        /// </summary>
        public override string ToString()
        {
            string str = name;
            if (this.value is Enum)
            {
                str = string.Format("{0}:{1}", name, this.value);
            }
            return str;
        }

        #endregion
    }

    /// <summary>
    /// An ordered set of options, looked up by name or by position; a menu shows them in the
    /// order they were added.
    /// </summary>
    public class Options
    {
        #region Member Data

        /// <summary>
        /// Option by name, in the order the options were added.
        /// </summary>
        protected readonly OrderedDictionary options = new OrderedDictionary();

        #endregion

        #region Properties

        /// <summary>
        /// OrderedDictionary returns null for an unknown name, so this yields null rather than
        /// throwing.
        /// </summary>
        public Option this[string name]
        {
            get
            {
                return (Option)this.options[name];
            }
        }

        /// <summary>
        /// Index follows insertion order; an index outside 0 to Count - 1 makes the dictionary
        /// throw ArgumentOutOfRangeException.
        /// </summary>
        public Option this[int index]
        {
            get
            {
                return (Option)this.options[index];
            }
        }

        public int Count
        {
            get
            {
                return this.options.Count;
            }
        }

        #endregion

        #region Options.Switch Enumeration

        /// <summary>
        /// Only two members, so Select toggles between them.
        /// </summary>
        public enum Switch
        {
            On,
            Off
        }

        #endregion
    }
}

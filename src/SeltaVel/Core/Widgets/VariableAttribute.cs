/*
 * Declares attributes that mark a property as a variable shown on a widget, each carrying an
 * index, a name and a description. SliderAttribute adds a float range and step, and
 * IntSliderAttribute adds an int range and step. Name and Description are virtual, so a subclass
 * can show other text than the strings passed in. Each slider's second constructor chains to its
 * first and then sets Middle, which otherwise stays null.
 */
using System;

namespace SeltaVel.Core.Widgets
{
    /// <summary>
    /// Marks a property as a variable shown on a widget.
    /// </summary>
    public interface IVariable
    {
    }

    /// <summary>
    /// Allowed only on properties, once per property, and not inherited by overriding properties in
    /// derived classes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public class VariableAttribute : Attribute
    {
        private readonly string _name;
        private readonly string _description;

        public uint Index { get; }

        /// <summary>
        /// The base returns the constructor's name unchanged; subclasses may override this to
        /// compute the text when it is read.
        /// </summary>
        public virtual string Name => _name;

        public virtual string Description => _description;

        public VariableAttribute(uint index, string name, string description)
        {
            Index = index;
            _name = name;
            _description = description;
        }
    }

    public class SliderAttribute : VariableAttribute
    {
        public float Min { get; }
        public float Max { get; }
        public float Increment { get; }

        /// <summary>
        /// Null when no middle was given.
        /// </summary>
        public float? Middle { get; }

        public SliderAttribute(uint index, string name, string description, float min, float max, float increment) : base(index, name, description)
        {
            Min = min;
            Max = max;
            Increment = increment;
        }

        /// <summary>
        /// Chains to the six-argument constructor first, so Min, Max and Increment are set before
        /// Middle is given a value.
        /// </summary>
        public SliderAttribute(uint index, string name, string description, float min, float max, float increment, float middle) : this(index, name, description, min, max, increment)
        {
            Middle = middle;
        }
    }

    public class IntSliderAttribute : VariableAttribute
    {
        public int Min { get; }
        public int Max { get; }
        public int Increment { get; }

        /// <summary>
        /// Null when no middle was given.
        /// </summary>
        public int? Middle { get; }

        public IntSliderAttribute(uint index, string name, string description, int min, int max, int increment) : base(index, name, description)
        {
            Min = min;
            Max = max;
            Increment = increment;
        }

        public IntSliderAttribute(uint index, string name, string description, int min, int max, int increment, int middle) : this(index, name, description, min, max, increment)
        {
            Middle = middle;
        }
    }
}

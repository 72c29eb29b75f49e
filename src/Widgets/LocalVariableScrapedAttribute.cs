/*
 * Property attribute that translates a variable's name from the given tag and key, and its
 * description from the same key plus "_tip". Each falls back to the name or description passed to
 * the base when no translation file resolves.
 */
using System;
using SeltaVel.Core.Widgets;

namespace SeltaVel.Localisation.Widgets
{
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public class LocalVariableScrapedAttribute : VariableAttribute, IVariable
    {
        readonly LocalString _name;
        readonly LocalString _description;

        public override string Name => _name.ToString(base.Name);

        public override string Description => _description.ToString(base.Description);

        public LocalVariableScrapedAttribute(uint index, string tagAndKey, string name, string description) : base(index, name, description)
        {
            _name = new LocalString(tagAndKey);
            _description = new LocalString(tagAndKey + LocalString.TAG_AND_KEY_TIP);
        }
    }
}

/*
 * Two sealed property attributes, a float slider and an int slider, that translate their name and
 * description the same way the variable attribute does. Each constructor passes range, step and
 * optional middle value straight to its base and builds two LocalStrings from the tag and key.
 */
using System;
using SeltaVel.Core.Widgets;

namespace SeltaVel.Localisation.Widgets
{
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    sealed public class LocalSliderScrapedAttribute : SliderAttribute
    {
        readonly LocalString _name;
        readonly LocalString _description;

        /// <summary>
        /// Uses the translation when the tag and key resolve to a file; otherwise it uses the name
        /// given to the constructor.
        /// </summary>
        public override string Name => _name.ToString(base.Name);
    
        public override string Description => _description.ToString(base.Description);

        public LocalSliderScrapedAttribute(uint index, string tagAndkey, string name, string description, float min, float max, float increment) : base(index, name, description, min, max, increment)
        {
            // Tag files are looked up when the attribute instance is created, not when Name is
            // read.
            _name = new LocalString(tagAndkey);
            // Example: "###UI.GRAVITY" gives a description key of GRAVITY_tip in tag UI.
            _description = new LocalString(tagAndkey + LocalString.TAG_AND_KEY_TIP);
        }
    
        public LocalSliderScrapedAttribute(uint index, string tagAndkey, string name, string description, float min, float max, float increment, float middle) : base(index, name, description, min, max, increment, middle)
        {
            _name = new LocalString(tagAndkey);
            _description = new LocalString(tagAndkey + LocalString.TAG_AND_KEY_TIP);
        }
    }

    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    sealed public class LocalIntSliderScrapedAttribute : IntSliderAttribute
    {
        readonly LocalString _name;
        readonly LocalString _description;

        public override string Name => _name.ToString(base.Name);

        public override string Description => _description.ToString(base.Description);


        /// <summary>
        /// Increment defaults to 1 here; the overload with a middle value needs it stated.
        /// </summary>
        public LocalIntSliderScrapedAttribute(uint index, string tagAndkey, string name, string description, int min, int max, int increment = 1) : base(index, name, description, min, max, increment)
        {
            _name = new LocalString(tagAndkey);
            _description = new LocalString(tagAndkey + LocalString.TAG_AND_KEY_TIP);
        }
    
        public LocalIntSliderScrapedAttribute(uint index, string tagAndkey, string name, string description, int min, int max, int increment, int middle) : base(index, name, description, min, max, increment, middle)
        {
            _name = new LocalString(tagAndkey);
            _description = new LocalString(tagAndkey + LocalString.TAG_AND_KEY_TIP);
        }
    }
}

using Lantedor.Mobile.Interface;
using Lantedor.Sdk.Rest.Client.Client.Model;
using static Lantedor.Sdk.Rest.Client.Client.Model.MapEntity;

namespace Lantedor.Mobile.Client.Model.Map
{
    /// <summary>
    /// A Class to describe a map object, aka an item, used to update GPS position.
    /// </summary>
    public class MobileMapObject : MapObject, IMobileMapObject
    {
        #region Public Properties

        /// <summary>
        /// Gets or set the name of the map.
        /// </summary>
        [Sdk.Rest.Client.Attributes.Field("Name")]
        public string Name
        {
            get => GetField();
            set => SetField(value);
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Reading Name when it has no value goes through GetField, presumably filling the field so
        /// that it is included when the base class serializes.
        /// </summary>
        public override void ExpandValueForSerialization()
        {
            if (!HasFieldValue("Name"))
            {
                // The getter is called for its side effect. The local variable is never used.
                var get = Name;
            }

            base.ExpandValueForSerialization();
        }

        #endregion
    }
}

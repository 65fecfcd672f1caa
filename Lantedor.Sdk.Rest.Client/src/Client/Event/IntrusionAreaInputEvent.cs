/*
 * Extends the intrusion-area event with a single Input Guid field, which InitializeAllFields sets
 * to Guid.Empty after the inherited fields.
 */
using System;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    /// <summary>
    /// Carries no Event attribute of its own, unlike the correlation, custom and incident events.
    /// </summary>
    public class IntrusionAreaInputEvent 
        : IntrusionAreaEvent
        , IIntrusionAreaInputEvent
    {
        #region Properties

        /// <inheritdoc />
        [Field("Input")]
        public Guid Input
        {
            get 
            {
                return GetField<Guid>();
            }
            set 
            {
                SetField(value);
            }
        }
        #endregion

        #region Methods

        public IntrusionAreaInputEvent()
        { }

       /// <summary>
       /// <inheritdoc />
       /// </summary>
        public override void InitializeAllFields()
        {
            base.InitializeAllFields();

            // Set after the base call so Input is added once the IntrusionAreaEvent and
            // TimezoneEvent chain has filled its defaults.
            SetField("Input", Guid.Empty);
        }
        #endregion
    }
}

/*
 * Defines the camera event shape used by the REST client and two bookmark events that reuse it
 * unchanged. Each property reads and writes its value through GetField and SetField under a string
 * key that matches its Field attribute, so renaming the key in one place but not the other
 * separates reads from writes. InitializeAllFields calls the base first and then sets the
 * defaults: an empty description, Value 0 and Guid.Empty for the encoder device.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    using System;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

	using Lantedor.Sdk.Rest.Client.Attributes;
	using Lantedor.Sdk.Rest.Client.Helpers;

	public class CameraEvent : Lantedor.Sdk.Rest.Client.Client.Event.TimezoneEvent, Lantedor.Sdk.Rest.Client.Client.Interfaces.ICameraEvent
    {
    	/// <summary>A description of the camera event which occurred.</summary> 
    	[Lantedor.Sdk.Rest.Client.Attributes.Field("EventDescription")] public string EventDescription
    	{
    		get { return GetField<System.String>("EventDescription"); }
            set { SetField(value, "EventDescription"); }
    	}
    	
    	/// <summary>Value of the parameter.</summary> 
    	[Lantedor.Sdk.Rest.Client.Attributes.Field("Value")] public int Value
    	{
    		get { return GetField<System.Int32>("Value"); }
            set { SetField(value, "Value"); }
    	}
    	
    	/// <summary>GUID of the video encoder device.</summary> 
    	[Lantedor.Sdk.Rest.Client.Attributes.Field("VideoEncoderDevice")] public System.Guid VideoEncoderDevice
    	{
    		get { return GetField<System.Guid>("VideoEncoderDevice"); }
            set { SetField(value, "VideoEncoderDevice"); }
    	}
    	
        public CameraEvent()
        {

        }
        
        /// <summary>
        /// Base fields are set before these three, so the camera defaults are in place when the
        /// call returns; a subclass override that skipped the base call would also skip these
        /// defaults.
        /// </summary>
        public override void InitializeAllFields()
        {
            base.InitializeAllFields();
            SetField("EventDescription", "");
            SetField("Value", 0);
            SetField("VideoEncoderDevice", System.Guid.Empty);
        }
    }

	/// <summary>
	/// The two subclasses have identical fields and differ only in their Event attribute names, so
	/// the attribute string is what tells them apart.
	/// </summary>
	[Lantedor.Sdk.Rest.Client.Attributes.Event("CameraLiveBookmarkAdded")]
	public class CameraLiveBookmarkEvent : Lantedor.Sdk.Rest.Client.Client.Event.CameraEvent, Lantedor.Sdk.Rest.Client.Client.Interfaces.ICameraLiveBookmarkEvent
    {
        public CameraLiveBookmarkEvent()
        {

        }
        
        public override void InitializeAllFields()
        {
            base.InitializeAllFields();
        }
    }

	[Lantedor.Sdk.Rest.Client.Attributes.Event("CameraPlaybackBookmarkAdded")]
	public class CameraPlaybackBookmarkEvent : Lantedor.Sdk.Rest.Client.Client.Event.CameraEvent, Lantedor.Sdk.Rest.Client.Client.Interfaces.ICameraPlaybackBookmarkEvent
    {
        public CameraPlaybackBookmarkEvent()
        {

        }
        
        public override void InitializeAllFields()
        {
            base.InitializeAllFields();
        }
    }
}

/*
 * Routable event that adds an application name as a JSON string field; InitializeAllFields seeds
 * the RoutableEvent fields first, then sets the name to an empty string.
 */
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Xml.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    public class ApplicationEvent : RoutableEvent, IApplicationEvent
    {
        [Field("ApplicationName")]
        public String ApplicationName { get { return GetField(@"ApplicationName"); } set { SetField(value, @"ApplicationName"); } }

        public ApplicationEvent() { }

        public override void InitializeAllFields()
        {
            base.InitializeAllFields();
            SetField(@"ApplicationName", (JToken)"");
        }
    }
}

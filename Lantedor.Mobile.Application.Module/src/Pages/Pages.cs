/*
 * Holds a fixed string identifier under each of a set of screen names, one nested static class per
 * name, so callers write Pages.Name.Id instead of repeating a literal. The values are
 * GUID-formatted strings in public static fields. Nothing here reads them or links them to a view,
 * and every Id shown differs from all the others.
 */
namespace Lantedor.Mobile.Application.Pages
{
    /// <summary>
    /// Only a container: it has no members beyond the nested classes, so adding a screen means
    /// adding another nested static class with an Id field of the same shape.
    /// </summary>
    public static class Pages
    {
        public static class AddOrModifyASystemPage
        {
            /// <summary>
            /// Id is a static field rather than a const, so it cannot appear in switch case labels
            /// or attribute arguments, which require constant expressions.
            /// </summary>
            public static string Id = "{032C59A3-53BD-476A-BDE9-E582BDD7F7ED}";
        }

        public static class SignInLandingPage
        {
            public static string Id = "{A07D8DDA-2D81-409A-B556-E13A6D4F468C}";
        }

        public static class ChangePassword
        {
            public static string Id = "{1FE45039-3369-4EF5-A4B2-11CDA56FE217}";
        }

        public static class ServerStatusInfoPopup
        {
            public static string Id = "{7B3708C2-F13C-49D1-87F5-EB97F06512F1}";
        }

        public static class GeneralSettings
        {
            public static string Id = "{F58B24F1-596B-4319-B6AA-4A256023B0CA}";
        }
        public static class ImprovementProgram
        {
            public static string Id = "{3EC2D1B9-5D51-46D6-B1B4-B6C7CCE25DB4}";
        }

        public static class AdvancedSettings
        {
            public static string Id = "{2FF368D7-2805-47C1-831E-8A109C1C4591}";
        }

        public static class About
        {
            public static string Id = "{2C47FBD6-3693-4DA1-9907-A68AEF5B680D}";
        }

        public static class LicenseAgreement
        {
            /// <summary>
            /// From here some Ids use lower-case hex digits. Default ordinal string equality treats
            /// a difference in case as a different value, so copy an Id exactly as written.
            /// </summary>
            public static string Id = "{643b87f5-b998-4893-957e-88451342d3e5}";
        }

        public static class ThirdParty
        {
            public static string Id = "{42e716e2-d1bb-4e92-8cbb-005026d1b53b}";
        }

        public static class PrivacyPolicy
        {
            public static string Id = "{be284bb4-0a05-453d-aaf5-443044a39774}";
        }
        public static class Help
        {
            public static string Id = "{BE69DD56-BB7C-4700-A2B9-26F72F3DD614}";
        }

        public static class SecuritySettings
        {
            public static string Id = "{01EC1FB7-AE36-4F52-93EB-6A654D96FAB2}";
        }

        public static class Support
        {
            public static string Id = "{7BD6C5A6-5D46-43C5-969F-2F39FEAFC5DB}";
        }

        public static class Server
        {
            public static string Id = "{7FEC63DA-36EC-4240-A489-3744F26CE828}";
        }

        public static class Inbox
        {
            public static string Id = "{c78b986d-c970-499a-a8e7-bf4a6edc4161}";
        }

        public static class NotificationSettings
        {
            public static string Id = "{05AD8140-3D71-4B2F-AFBA-9C305950569C}";
        }

        public static class UntrustedServer
        {
            public static string Id = "{C5D9C083-DED1-4189-85DD-D90E2347DAB7}";
        }

        public static class MainDiagnosticsPage
        {
            public static string Id = "{0BA40693-CADC-461C-9CDC-FB2DC5C81B95}";
        }
        public static class Diagnostic
        {
            public static string Id = "{98AA618B-C5FA-4323-A241-A90C6DF19B6B}";
        }
        public static class DiagnosticsFilter
        {
            /// <summary>
            /// This Id and the next have no surrounding braces. Guid.Parse accepts both forms, but
            /// plain string comparison does not treat either as equal to a braced spelling of the
            /// same value.
            /// </summary>
            public static string Id = "C7AFCED2-53F9-4A99-94DA-EEE7EDCD6F3D";
        }
        public static class DiagnosticExport
        {
            public static string Id = "88F07359-1062-4941-8F44-FAA4ACF7EEF5";
        }

        public static class TestNetwork
        {
            public static string Id = "{9595E6AE-D4C8-4C74-AD25-28E547E8EA7A}";
        }

        public static class EntitySelection
        {
            public static string Id = "{F9D26DC5-4195-490A-9B68-3046E4D7CFFB}";
        }

        public static class SendFeedback
        {
            public static string Id = "{7B246EB6-5931-4EB2-BE07-D88691DFB50C}";
        }

        public static class DevMode
        {
            public static string Id = "{BD3EE7EA-CA49-4CDD-AA2B-EA50C0FD334A}";
        }

        public static class WhatsNewPopupSettings
        {
            public static string Id = "{f50812dc-7cdb-43c0-8dd4-a65b6d0d4cd6}";
        }

        public static class WhatsNewFeaturePage
        {
            public static string Id  = "{632981d0-e6b3-4504-a952-6e1600408a04}";
        }

        public static class UnsupportedVersionPopup
        {
            public static string Id = "{7A83E067-7CCD-44DA-AC91-33E24138D8BE}";
        }

        public static class IncomingCallPage
        {
            /// <summary>
            /// Like every entry, this value is assigned by the static field initializer before
            /// Pages.IncomingCallPage is first used.
            /// </summary>
            public static string Id = "{205c7e5e-1154-4224-8be5-5f8ef8f3373f}";
        }
    }
}

/*
 * Describes a kind of map object by id, display name and category, and keeps a static table of
 * built-in marker kinds keyed by their id string. Each built-in entry is a MarkerMapObjectType
 * whose icon pairs a colour with a CSS class name taken from the nested GenIcons holder. The two
 * constructors differ only in how the id arrives: a Guid is turned into its string form, while a
 * string id is stored as given. Category is written to JSON as its enum name.
 */
using System.Collections.Generic;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model.Enums;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript;

public class MapObjectType
{
    /// <summary>
    /// Holds the Guid given to the Guid constructor; the string constructor sets it to Guid.Empty.
    /// </summary>
    private System.Guid _guid;

    [JsonConverter(typeof(StringEnumConverter))]
    public MapObjectCategory Category { get; }

    public string IconName { get; }

    /// <summary>
    /// Id is the lookup identity; for built-in entries it equals the dictionary key.
    /// </summary>
    public string Id { get; }

    public string Name { get; }

    #region Constructors

    /// <summary>
    /// Id becomes the Guid's ToString form, which is lowercase with hyphens, so it differs in case
    /// from uppercase key strings such as those in the built-in table.
    /// </summary>
    public MapObjectType(System.Guid id, string name, MapObjectCategory category)
    {
        _guid = id;
        Id = _guid.ToString();
        Name = name;
        Category = category;
    }

    /// <summary>
    /// Used by MarkerMapObjectType, so every built-in entry goes through this path and keeps the id
    /// string exactly as written.
    /// </summary>
    public MapObjectType(string id, string name, MapObjectCategory category)
    {
        _guid = System.Guid.Empty;
        Id = id;
        Name = name;
        Category = category;
    }

    #endregion Constructors
    
    /// <summary>
    /// Keys repeat the id passed to each entry, and the dictionary uses the default case-sensitive
    /// string comparer, so a lookup only hits with the same uppercase spelling. Entries take the
    /// MarkerMapObjectType default of clusterable true.
    /// </summary>
    public static readonly Dictionary<string, MapObjectType> DefaultMapObjectTypeDictionary = new() {
        { "DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE1E6", new MarkerMapObjectType("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE1E6", "Camera", MapObjectCategory.Marker){
            Icon = new MarkerClassNameIcon{
               Color = "#008BC0",
               IconClassName = GenIcons.Camera
            }
        } },
        { "E37FC92D-57EA-432F-8436-4A09D58D9BB0", new MarkerMapObjectType("E37FC92D-57EA-432F-8436-4A09D58D9BB0", "TileLayout", MapObjectCategory.Marker){
            Icon = new MarkerClassNameIcon{
               Color = "#008BC0",
               IconClassName = GenIcons.TileLayout
            }
        } },
        { "DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE1E9", new MarkerMapObjectType("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE1E9", "Door", MapObjectCategory.Marker){
            Icon = new MarkerClassNameIcon{
               Color = "#C9243F",
               IconClassName = GenIcons.Door
            }
        } },
        { "29FC0073-8F91-4D0A-A30F-EB3CBDAC69F6", new MarkerMapObjectType("29FC0073-8F91-4D0A-A30F-EB3CBDAC69F6", "Alarm", MapObjectCategory.Marker){
            Icon = new MarkerClassNameIcon{
               Color = "#C7C7C7",
               IconClassName = GenIcons.Alarm
            }
        } },
         { "DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE114", new MarkerMapObjectType("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE114", "LprUnit", MapObjectCategory.Marker){
            Icon = new MarkerClassNameIcon{
               Color = "#FFB444",
               IconClassName = GenIcons.LprUnit
            }
        } },
        { "4C127AAB-04CC-4C7C-9898-2808708DDF58", new MarkerMapObjectType("4C127AAB-04CC-4C7C-9898-2808708DDF58", "TilePlugin", MapObjectCategory.Marker){
            Icon = new MarkerClassNameIcon{
               Color = "#22282f",
               IconClassName = GenIcons.TilePlugin
            }
        } },
        { "57537B1D-81AA-42F9-8E27-1B9E689B37E4", new MarkerMapObjectType("57537B1D-81AA-42F9-8E27-1B9E689B37E4", "Macro", MapObjectCategory.Marker){
            Icon = new MarkerClassNameIcon{
               Color = "#22282f",
               IconClassName = GenIcons.Macro
            }
        } },
        { "DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE1E7", new MarkerMapObjectType("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE1E7", "Sequence", MapObjectCategory.Marker){
            Icon = new MarkerClassNameIcon{
               Color = "#008BC0",
               IconClassName = GenIcons.Sequence
            }
        } },
        { "C3331B66-011A-4AEE-A13D-121D8602DA60", new MarkerMapObjectType("C3331B66-011A-4AEE-A13D-121D8602DA60", "MobileUser", MapObjectCategory.Marker){
            Icon = new MarkerClassNameIcon{
               Color = "#0000FF",
               IconClassName = GenIcons.MobileUser
            }
        } },
    };

    /// <summary>
    /// Plain static strings rather than constants, so they are read when the static dictionary
    /// above is built, and each is a CSS class name put into a MarkerClassNameIcon.
    /// </summary>
    public static class GenIcons
    {
        public static string Camera = "gen-ico-camera";
        public static string TileLayout = "gen-ico-tile-pattern";
        public static string Door = "gen-ico-door-opened";
        public static string Alarm = "gen-ico-alarm";
        public static string LprUnit = "gen-ico-sharp";
        public static string TilePlugin = "sc-directory";
        public static string Macro = "gen-ico-script";
        public static string Sequence = "sc-camera-sequence";
        public static string MobileUser = "gen-ico-person";

        public static string AndroidPin = "gen-ico-map-pin";
        public static string IOSPin = "sc-pin-1";
    }
}

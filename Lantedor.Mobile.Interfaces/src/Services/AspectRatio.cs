/*
 * Three aspect ratios, each tagged with the same ratio string through both Description and Text
 * attributes.
 */
using System.ComponentModel;

using Lantedor.Mobile.Core.Attributes;

namespace Lantedor.Mobile.Interfaces.Services;

public enum AspectRatio
{
  [Description("4:3")]
  [Text("4:3")]
  FourByThree,

  [Description("16:9")]
  [Text("16:9")]
  SixteenByNine,

  [Description("1:1")]
  [Text("1:1")]
  OneByOne
}

/*
 * An id and name pair that can be read from XML. Each property maps to an element of the same
 * name.
 */
using System;
using System.Xml.Serialization;

namespace Lantedor;

public sealed class OutputBehavior
{
	[XmlElement("OutputBehaviorId")]
	public Guid OutputBehaviorId { get; set; }

	[XmlElement("Name")]
	public string Name { get; set; }
}

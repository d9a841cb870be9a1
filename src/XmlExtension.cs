/*
 * Extension methods that read a named attribute from an XML node as an int or as a string.
 */
using System;
using System.Xml;

public static class XmlExtension
{
	public static int getIntAttribute(this XmlNode node, string attribute)
	{
		// A missing attribute makes the indexer return null, so .Value throws
		// NullReferenceException. Non-integer text makes Parse throw FormatException.
		return Int32.Parse (node.Attributes [attribute].Value);
	}

	public static string getStringAttribute(this XmlNode node, string attribute)
	{
		return node.Attributes [attribute].Value;
	}
}

// Stand-in for the XML parser the scripts use (XMLParser, XMLNode) on System.Xml: Parse(text) gives a node
// whose paths alternate element names and indexes ("root>0>units>0>unit"); "@name" reads an attribute.
using System.Collections.Generic;
using System.Xml.Linq;

public class XMLParser
{
	public XMLNode Parse(string content)
	{
		XDocument doc = XDocument.Parse(content);
		return new XMLNode(null, doc.Root);
	}
}

public class XMLNode
{
	readonly XElement element;
	readonly XElement documentRoot;

	internal XMLNode(XElement element, XElement documentRoot)
	{
		this.element = element;
		this.documentRoot = documentRoot;
	}

	List<XMLNode> Children(string name)
	{
		List<XMLNode> list = new List<XMLNode>();
		if (element == null)
		{
			if (documentRoot.Name.LocalName == name)
				list.Add(new XMLNode(documentRoot, null));
			return list;
		}
		foreach (XElement child in element.Elements(name))
			list.Add(new XMLNode(child, null));
		return list;
	}

	object Walk(string path)
	{
		object cur = this;
		foreach (string part in path.Split('>'))
		{
			if (cur is XMLNode)
			{
				XMLNode node = (XMLNode)cur;
				if (part.StartsWith("@"))
				{
					XAttribute a = node.element == null ? null : node.element.Attribute(part.Substring(1));
					return a == null ? null : a.Value;
				}
				if (part == "_text")
					return node.element == null ? null : node.element.Value;
				cur = node.Children(part);
			}
			else
			{
				List<XMLNode> list = (List<XMLNode>)cur;
				int index;
				if (!int.TryParse(part, out index) || index < 0 || index >= list.Count)
					return null;
				cur = list[index];
			}
		}
		return cur;
	}

	public UnityScript.Lang.Array GetNodeList(string path)
	{
		List<XMLNode> list = Walk(path) as List<XMLNode>;
		return list == null ? new UnityScript.Lang.Array() : new UnityScript.Lang.Array(list.ToArray());
	}

	public string GetValue(string path) { return Walk(path) as string; }
}

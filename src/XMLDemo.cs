/*
 * Reads a fixed XML file at start and logs each child of the root Web element with its integer id
 * attribute and the text of its first two child nodes.
 */
using UnityEngine;
using System.Xml;

/// <summary>
/// xml解析
/// </summary>
public class XMLDemo : MonoBehaviour
{
    private string xmlPath = "Assets/Datas/web.xml";
    void Start()
    {
        ReadXMLByPath(xmlPath);
    }

    //读取指定path的xml文件
    void ReadXMLByPath(string path)
    {
        XmlDocument xml = new XmlDocument();
        // With a null resolver, external DTDs and entities are not resolved.
        xml.XmlResolver = null;
        xml.Load(path);

        //获取根节点
        XmlNode root = xml.SelectSingleNode("Web");
        //获取子节点
        XmlNodeList mylist = root.ChildNodes;
        //遍历子节点，读取相应属性值
        foreach (XmlNode item in mylist)
        {
            // Each child needs an integer id and at least two child nodes, or the loop throws; XML
            // comments count as nodes too.
            int id = int.Parse(item.Attributes["id"].Value);
            string name = item.ChildNodes[0].InnerText;
            string info = item.ChildNodes[1].InnerText;

            Debug.Log(id + "--" + name + " " + info);
        }
    }
}

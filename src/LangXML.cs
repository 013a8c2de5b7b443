/*
 * Holds localized strings, loaded from an XML document into a static array, and returns them by
 * numeric index. LoadLocalizeXML reads the single .xml file in the "Loc" folder under the game's
 * data path. If that folder is missing, holds no .xml file or several, or the bytes are empty or
 * fail to parse, the built-in resource "Localisation/DefaultLoc" is used instead. CountLabel is
 * set after each parse and bounds every lookup, so labels read before loading come back empty.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using System;

public class LangXML : MonoBehaviour
{
    [XmlRoot("LangText")]
    public class LangText
    {
        public Str[] content;
    }

    public class Str
    {
        [XmlAttribute] public string id;
        [XmlAttribute] public string value;

        public Str(string _id, string _value)
        {
            id = _id; value = _value;
        }

        public Str()
        {
        }
    }
    public static LangText po = new LangText();
    static int CountLabel = 0;

    public static string Label(int index)
    {
        // Out-of-range indexes give an empty string instead of throwing; this includes any index
        // read before loading, while CountLabel is 0.
        return (index > -1 && index < CountLabel) ? po.content[index].value : string.Empty;
    }

    /// <summary>
    /// Returns the loaded text, or the supplied fallback when the index is out of range or the
    /// stored value is null or empty.
    /// </summary>
    public static string Label(int index, string text)
    {
        string str = Label(index);
        bool g = string.IsNullOrEmpty(str);
        return (!g) ? str : text;
    }

    static void DefaultXML()
    {
        string path = "Localisation/DefaultLoc";

        TextAsset defLoc = Resources.Load(path) as TextAsset;

        if (defLoc != null)
            _Deserialize(defLoc.bytes);
    }

    static void _Deserialize(byte[] lsb)
    {
        XmlSerializer mySerializer = new XmlSerializer(typeof(LangText));

        TextReader text = new StreamReader(new MemoryStream(lsb));

        XmlReaderSettings settings = new XmlReaderSettings();
        // With a null resolver the reader does not fetch external resources that the document
        // references.
        settings.XmlResolver = null;
        XmlReader reader = XmlReader.Create(text, settings);

        po = mySerializer.Deserialize(reader) as LangText;
        reader.Close();
        text.Close();

        // Counting the parsed entries here is what lets Label accept indexes up to content.Length
        // - 1.
        CountLabel = po.content.Length;
    }

    public static void Deserialize(byte[] lsb)
    {
        if (lsb == null || lsb.Length == 0)
        {
            DefaultXML();
            return;
        }

        try
        {
            _Deserialize(lsb);
        }
        catch(Exception e)
        {
            Debug.LogError("Не корректная структура загружаемой XML " + e.Message);
            DefaultXML();
        }
    }
    public static void LoadLocalizeXML()
    {
        string path = Application.dataPath + "/Loc/";

        bool isLoad = false;
        if (Directory.Exists(path))
        {
            DirectoryInfo dir = new DirectoryInfo(path);
            FileInfo[] info = dir.GetFiles("*.xml");

            // Exactly one .xml file is required; with zero or several, isLoad stays false and the
            // default resource is used.
            if (info != null && info.Length == 1)
            {
                isLoad = true;

                Stream f = new FileStream(info[0].FullName, FileMode.Open, FileAccess.Read);

                byte[] lsb = new byte[f.Length];
                // The whole file is read into memory in one call before parsing.
                f.Read(lsb, 0, (int)f.Length);

                Deserialize(lsb);

                f.Close();

            }
        }

        if (!isLoad)
            DefaultXML();

    }

    /// <summary>
    /// Maps shop cell positions to label indexes. Cells 1 and 4 share a label, and any other
    /// position gives an empty string.
    /// </summary>
    public static string ShopCellLabel(int index)
    {
        switch (index)
        {
            case 0: return Label(98);

            case 1:
            case 4: return Label(99);

            case 2: return Label(100);
            case 3: return Label(101);

            default: return string.Empty;
        }
    }
}

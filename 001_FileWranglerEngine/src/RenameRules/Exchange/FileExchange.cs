/*
 * Reads and writes a RenamingRules object as UTF-8 XML through XmlSerializer. FromFile
 * deserializes a file and returns the result, and ToFile serializes a rule set into a new or
 * overwritten file with indented formatting. Each call builds and disposes its own serializer,
 * reader or writer, so the two methods share no state.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using FileWrangler.Engine.RenameRules;

namespace FileWrangler.Engine.RenameRules.Exchange
{
  public static class FileExchange
  {
    public static RenamingRules? FromFile(string strFileName)
    {
      RenamingRules? retRules = null;

      using TextReader tr = new StreamReader(strFileName, Encoding.UTF8, true);

      using XmlTextReader xr = new XmlTextReader(tr);

      // With no resolver, external resources that the document refers to, such as a DTD, are not
      // fetched while it is read.
      xr.XmlResolver = null;

      XmlSerializer xsLoad = new XmlSerializer(typeof(RenamingRules));

      try
      {
        // The handlers are empty, so unknown attributes, elements and nodes are passed over; they
        // are attached only for this one Deserialize call.
        xsLoad.UnknownAttribute += xsLoad_UnknownAttribute;
        xsLoad.UnknownElement += xsLoad_UnknownElement;
        xsLoad.UnknownNode += xsLoad_UnknownNode;
        xsLoad.UnreferencedObject += xsLoad_UnreferencedObject;

        retRules = xsLoad.Deserialize(xr) as RenamingRules;
      }
      finally
      {
        // Detaching in finally still runs when Deserialize throws, and the exception then goes on
        // to the caller.
        xsLoad.UnknownAttribute -= xsLoad_UnknownAttribute;
        xsLoad.UnknownElement -= xsLoad_UnknownElement;
        xsLoad.UnknownNode -= xsLoad_UnknownNode;
        xsLoad.UnreferencedObject -= xsLoad_UnreferencedObject;
      }

      return retRules;
    }

    public static void ToFile(string strFileName, RenamingRules rcSave)
    {
      using TextWriter tw = new StreamWriter(strFileName, false, Encoding.UTF8);

      using XmlTextWriter xw = new XmlTextWriter(tw);

      XmlSerializer xsSave = new XmlSerializer(typeof(RenamingRules));

      xw.Formatting = Formatting.Indented;

      xsSave.Serialize(xw, rcSave);
    }


    private static void xsLoad_UnreferencedObject(object sender, UnreferencedObjectEventArgs e)
    {
    }

    private static void xsLoad_UnknownNode(object sender, XmlNodeEventArgs e)
    {
    }

    private static void xsLoad_UnknownElement(object sender, XmlElementEventArgs e)
    {
    }

    private static void xsLoad_UnknownAttribute(object sender, XmlAttributeEventArgs e)
    {
    }
  }
}

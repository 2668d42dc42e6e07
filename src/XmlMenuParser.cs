/*
 * Decrypts an XML menu asset, loads it into an XmlDocument and wraps it in a tree of XMElement
 * objects built from the subject, chapters, chapter and version tags. Each element parses its own
 * children in its constructor, so building the root builds the whole tree. The parser keeps both
 * the decrypted text and the document. Chapter lock changes edit the document nodes, save encrypts
 * the document text again and writes it to the path given to build, and rebuild parses the kept
 * text into a fresh tree.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;


    public class XmlMenuParser
    {
       public XMElement tree;
       private string  filePath;
       private XmlDocument doc;
       private string decAsset;

        /// <summary>
        /// Exceptions are printed and swallowed. tree is assigned last, so after a failure it keeps
        /// whatever it held before.
        /// </summary>
        public void  build(string asset, string path)
        {
            try
            {
                Security sec = new Security();
                asset = sec.decrypt(asset, Config.hash);
                decAsset = asset;
                filePath = path;
                TextReader tr = new StringReader(asset);
                doc = new XmlDocument();
                // A null resolver stops the document from fetching external resources, such as
                // DTDs, while loading.
                doc.XmlResolver = null;
                doc.Load(tr);
                // The root wrapper starts at the node after the first one, which skips an XML
                // declaration. If the text has no declaration, this is the node after the root
                // element, usually null, and parse then adds nothing.
                tree = new XMElement(doc, doc.FirstChild.NextSibling);
            }
            catch(Exception ex)
            {
                GMscript.print("XmlMenuParser build " + ex.ToString());
            }
            
        }

        /// <summary>
        /// Writes the current document, including any changeLock edits, encrypted with the same key
        /// that build used. It also stores the text in decAsset so a later rebuild sees the saved
        /// state.
        /// </summary>
        public void save()
        {
            try
            {
                Security sec = new Security();
                string xml = doc.InnerXml;
                decAsset = xml;
                File.WriteAllText(filePath, sec.encrypt(xml, Config.hash));
            }
            catch(Exception ex)
            {
                GMscript.print("XmlMenuParser save " + ex.ToString());
            }
        }

        /// <summary>
        /// Parses decAsset again without decrypting, so it needs a successful build or save first.
        /// Unlike build, it lets exceptions propagate.
        /// </summary>
        public void rebuild()
        {
            TextReader tr = new StringReader(decAsset);
            doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(tr);
            tree = new XMElement(doc, doc.FirstChild.NextSibling);
        }
    }

    /// <summary>
    /// Generic node wrapper. chileds holds wrappers only for the recognized child tags; other tags
    /// are ignored.
    /// </summary>
    public class XMElement
    {
        public enum XMtype 
        {
            subject,
            chapters,
            chapter,
            version
        }

        protected XmlDocument docPtr;
        /// <summary>
        /// Leaves chileds and node null.
        /// </summary>
        public XMElement() { }
        public XMElement(XmlDocument doc, XmlNode node) 
        {
            docPtr = doc;
            // chileds must exist before parse runs, because parse and the overrides that call
            // base.parse add to it.
            chileds = new List<XMElement>();
            this.node = node;
            // parse is virtual, so for a derived class its override runs here, before the derived
            // constructor body sets type.
            parse();
        }
        
        public XMtype type { get; set; }
        public List<XMElement> chileds { get; set; }
        public XmlNode node { get; set; }

        public virtual void parse() 
        {
            if (node != null) 
            {
                foreach (XmlNode xn in node.ChildNodes) 
                {
                    // A child that fails to parse is printed and skipped, and its siblings are
                    // still parsed.
                    try {
                    switch (xn.Name) 
                    {
                        case "subject":
                            chileds.Add(new XMsubject(docPtr, xn)); 
                            break;
                        case "chapters": 
                            chileds.Add(new XMchapters(docPtr, xn)); 
                            break;
                        case "chapter": 
                            chileds.Add(new XMchapter(docPtr, xn)); 
                            break;
                        case "version":
                            chileds.Add(new XMversion(docPtr, xn)); 
                            break;
                        default: break;
                    }
                    }
                    catch (Exception ex) 
                    {
                        GMscript.print("syntax error at menu " + ex);
                    }
                }
            }
        }
    }

    public class XMchapters : XMElement
    {
        public XMchapters(XmlDocument docPtr, XmlNode node)
            : base(docPtr, node)
        {
            type = XMtype.chapters;
        }
    }

    public class XMsubject : XMElement
    {
        public XMsubject(XmlDocument docPtr, XmlNode node)
            : base(docPtr, node)
        {
            type = XMtype.subject;
        }
        public string name { get; set; }
        /// <summary>
        /// Takes name from a direct child name element; if there are several, the last one wins.
        /// </summary>
        public override void parse()
        {
            base.parse();
            foreach (XmlNode xn in node.ChildNodes) 
            {
                switch (xn.Name)
                {
                    case "name": name = xn.InnerText; break;
                    default: break;
                }
            }
        }
    }

    public class XMversion : XMElement
    { 
        public XMversion(XmlDocument docPtr, XmlNode node)
            : base(docPtr, node)
        {
            type = XMtype.version;
            // version is the node's whole inner text, including the text of any nested elements.
            version = node.InnerText; 
        }
        public string version { get; set; }
    }

    public class XMchapter : XMElement
    {
        public XMchapter(XmlDocument docPtr, XmlNode node)
            : base(docPtr, node)
        {
            type = XMtype.chapter;
        }
        public string name { get; set; }
        public string file { get; set; }
        public bool locked { get; set; }

        public override void parse()
        {
            base.parse();
            foreach (XmlNode xn in node.ChildNodes)
            {
                switch (xn.Name)
                {
                    case "name": name = xn.InnerText;
                        break;
                    case "file": file = xn.InnerText;
                        break;
                    // Convert.ToBoolean accepts true or false in any letter case and throws on
                    // other text. That exception reaches the catch in the parent's parse, which
                    // drops this whole chapter.
                    case "locked": locked = Convert.ToBoolean(xn.InnerText);
                        break;
                    default: break;
                }
            }
        }
        /// <summary>
        /// Edits only the document node. The locked property and the file on disk stay unchanged
        /// until rebuild and save.
        /// </summary>
        public void changeLock(bool val)
        {
            foreach (XmlNode xn in node.ChildNodes)
            {
                if (xn.Name == "locked")
                {
                    // Writes the value as lowercase true or false.
                    xn.InnerText = val.ToString().ToLower();
                }
            }
        }
    }

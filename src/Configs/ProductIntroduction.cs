/*
 * Defines the shape of the product-introduction XML for XmlSerializer: a ProductIntroduction root
 * with a ProductDescription attribute and an Introductions element whose Introduction children
 * carry Title, ImageUri, Href and Content as attributes.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace VideoClient.Configs
{
    [XmlRoot("ProductIntroduction")]
    public class ProductIntroduction
    {
        [XmlArray("Introductions")]
        [XmlArrayItem("Introduction")]
        public List<Introduction> Introductions { get; set; }
        [XmlAttribute("ProductDescription")]
        public string ProductDescription { get; set; }
    }

    public class Introduction
    {
        [XmlAttribute("Title")]
        public string Title { get; set; }
        [XmlAttribute("ImageUri")]
        public string ImageUri { get; set; }
        [XmlAttribute("Href")]
        public string Href { get; set; }
        [XmlAttribute("Content")]
        public string Content { get; set; }
    }
}

/*
 * Loads XML documents from Resources text assets and runs XPath queries on them, keeping an
 * optional static cache keyed by resource path. Both query methods go through GetDocument and
 * return null when the asset is missing or nothing matches.
 */
using System.Xml;
using System.Collections.Generic;

using UnityEngine;

namespace DALRITRO.Utilities
{
    public static class XmlUtility
    {
        static readonly Dictionary<string, XmlDocument> _cachedDocuments = new Dictionary<string, XmlDocument>();

        //====================================
        // Public Static
        //====================================

        public static XmlDocument GetDocument(string filePath, bool cache = false)
        {
            XmlDocument document = null;
            // A cached document is returned even when cache is false, and every caller shares that
            // same instance.
            if (_cachedDocuments.TryGetValue(filePath, out document))
                return document;

            var textAsset = Resources.Load<TextAsset>(filePath);
            if (null == textAsset)
                return null;

            document = new XmlDocument();
            // A null resolver keeps DTDs and external entities from being fetched.
            document.XmlResolver = null;
            // Malformed XML makes LoadXml throw an XmlException, and in that case nothing is
            // cached.
            document.LoadXml(textAsset.text);

            // The lookup above guarantees the key is new, so Add cannot throw here.
            if (cache)
                _cachedDocuments.Add(filePath, document);

            return document;
        }

        public static XmlNodeList GetNodeList(string filePath, string nodeName, bool cache = false)
        {
            var document = GetDocument(filePath, cache);
            if (null != document)
                return document.SelectNodes(nodeName);

            return null;
        }

        public static XmlNodeList GetChildNodeList(string filePath, string nodeName, bool cache = false)
        {
            var document = GetDocument(filePath, cache);
            if (null == document)
                return null;

            // Only the first node matching the XPath is used.
            var node = document.SelectSingleNode(nodeName);
            if (null != node && node.HasChildNodes)
                return node.ChildNodes;

            return null;
        }
    }
}

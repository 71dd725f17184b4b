/*
 * Serializable tree node: each node carries an id, a title, expand and disabled flags, an optional
 * check state, arbitrary attributes and its own list of child nodes.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
namespace PriroLin.BaseApplication.Models
{
    /// <summary>
    /// layUi插件 treeData
    /// </summary>
    [Serializable]
    [DataContract]
    public class TreeData
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string Title { get; set; }
        [DataMember]
        public bool Spread { get; set; }
        [DataMember]
        public bool Disabled { get; set; }
        /// <summary>
        /// The check state is written under the lower-case key checked, and Json.NET leaves it out
        /// when null, so a node with no check state sends no such key.
        /// </summary>
        [DataMember(Name = "checked")]
        [JsonProperty(PropertyName = "checked", NullValueHandling = NullValueHandling.Ignore)]
        public bool? Checked { get; set; }
        [DataMember]
        public object Attributes { get; set; }
        [DataMember]
        public List<TreeData> Children { get; set; }
        /// <summary>
        /// 构造
        /// </summary>
        public TreeData()
        {
            // Children starts as an empty list, so callers can add nodes without a null check and
            // leaves serialize with an empty array; Spread defaults to true, so nodes start
            // expanded.
            Children = new List<TreeData>();
            Spread = true;
        }
        /// <summary>
        /// 构造
        /// </summary>
        public TreeData(string id, string text) : this()
        {
            Id = id;
            Title = text;
            Spread = true;
        }
    }
}

using System.Collections.Generic;
using System.Linq;

namespace Allelor.Core.Support.Tree
{
    /// <summary>
    /// 树节点：行的字段加上 "children"，按 id 与 parentId 建立
    /// </summary>
    public class TreeData : Dictionary<string, object>
    {
        /// <summary>
        /// 行的森林，根为 parentId 不是任何行 id 的行
        /// </summary>
        public static List<TreeData> toTreeData(List<Dictionary<string, object>> rows)
        {
            // Ids are compared as strings, so an int id matches a long or string parentId.
            var _ids = rows.Select(r => r["id"]?.ToString()).ToHashSet();
            // A parentId of 0, or one that points outside these rows, makes a root. Rows caught in
            // a parentId cycle never reach a root and are left out.
            return rows.Where(r => !_ids.Contains(r["parentId"]?.ToString()))
                .Select(r => createTreeNode(rows, r)).ToList();
        }

        /// <summary>
        /// 行的节点，子节点为 parentId 等于其 id 的行
        /// </summary>
        public static TreeData createTreeNode(List<Dictionary<string, object>> rows, Dictionary<string, object> row)
        {
            var _node = new TreeData();
            foreach (var _f in row)
            {
                // Fields are copied into a new node, so the input rows are not modified.
                _node[_f.Key] = _f.Value;
            }
            // Every node scans all rows, so n rows cost about n² comparisons.
            _node["children"] = rows.Where(r => r["parentId"]?.ToString() == row["id"]?.ToString())
                .Select(r => createTreeNode(rows, r)).ToList();
            return _node;
        }
    }
}

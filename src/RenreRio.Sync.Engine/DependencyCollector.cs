/*
 * Turns a map from each object id to the ids it links to into a square bit matrix, then answers
 * ordering and neighbour queries on it. BuildDependencies must run first: it numbers every id that
 * appears as a key or as a linked value, then sets matrix[linked][owner] for each link. The two
 * lookup methods each read one row or one column of that matrix. GetObjectCreationQueue walks the
 * matrix recursively so that each object is queued after the objects that link to it, and uses the
 * shared visiting set to stop on cycles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace RenreRio.Sync.Engine
{
    public class DependencyCollector
    {
        /// <summary>
        /// Entry [r][c] is true when node c lists node r among its links; rows and columns share
        /// the numbering held in _nodes.
        /// </summary>
        private BitArray[] _adjacencyMatrix;
        /// <summary>
        /// Maps each id to its row and column index; Keys.ElementAt(i) is read back as the id for
        /// index i, relying on keys enumerating in the order they were added.
        /// </summary>
        private IDictionary<string, int> _nodes;
        /// <summary>
        /// Indices on the current recursion path of GetParentObjects; each is removed as its call
        /// returns, so the set is empty again once a queue build finishes.
        /// </summary>
        private readonly HashSet<int> _visitingNodes = new HashSet<int>();

        public void BuildDependencies(IDictionary<string, IEnumerable<string>> links)
        {
            _nodes= GetAllNodes(links);
            _adjacencyMatrix = GetAdjacencyMatrix(links);
        }

        /// <summary>
        /// Scans row _nodes[id] and returns the ids whose link lists contain id; with links {A:
        /// [B]}, asking for B yields A. An id that was never seen yields an empty sequence.
        /// </summary>
        public IEnumerable<string> GetParentsObjectsById(string id)
        {
            if (!_nodes.ContainsKey(id))
            {
                return Enumerable.Empty<string>();
            }

            var columnNumber = _nodes[id];
            var objects = new List<string>();
            for (var i = 0; i < _adjacencyMatrix.Length; i++)
            {
                var linkExist = _adjacencyMatrix[columnNumber][i];
                if (!linkExist) continue;
                objects.Add(_nodes.Keys.ElementAt(i));
            }

            return objects;
        }

        /// <summary>
        /// Reads column _nodes[id] instead, returning the ids that id itself links to; with links
        /// {A: [B]}, asking for A yields B.
        /// </summary>
        public IEnumerable<string> GetDependedOnRowsByRow(string id)
        {
            if (!_nodes.ContainsKey(id))
            {
                return Enumerable.Empty<string>();
            }

            var columnNumber = _nodes[id];
            var objects = new List<string>();
            for (var i = 0; i < _adjacencyMatrix.Length; i++)
            {
                var linkExist = _adjacencyMatrix[i][columnNumber];
                if (!linkExist) continue;
                objects.Add(_nodes.Keys.ElementAt(i));
            }

            return objects;
        }


        /// <summary>
        /// Null or empty targets mean every node. With links {B: [], A: [B]} the numbering is B=0,
        /// A=1; starting at B the walk finds that A links to B, adds A, then adds B, giving A, B.
        /// isOnlyTarget afterwards drops the pulled-in non-target nodes and keeps the order.
        /// </summary>
        public IEnumerable<string> GetObjectCreationQueue(IEnumerable<string> targetLinks = null, bool isOnlyTarget = false)
        {
            if (targetLinks == null || !targetLinks.Any())
                targetLinks = _nodes.Keys;

            var selectedNodes = new List<string>();
            for (var i = 0; i < _nodes.Count; i++)
            {
                var row = _nodes.Keys.ElementAt(i);
                if (selectedNodes.Contains(row)) continue;

                if (!targetLinks.Contains(row)) continue;

                for (var j = 0; j < _nodes.Count; j++)
                    GetParentObjects(i, j, ref selectedNodes);

                if (!selectedNodes.Contains(row))
                    selectedNodes.Add(row);
            }

            if (isOnlyTarget) selectedNodes = selectedNodes.Where(n => targetLinks.Contains(n)).ToList();
            return selectedNodes;
        }

        /// <summary>
        /// If node startColumnNumber links to node startRowNumber, first recurses into every node
        /// that links to startColumnNumber and then appends it, so the farthest linkers come first;
        /// a node already selected or already on the current path ends the branch.
        /// </summary>
        private void GetParentObjects(int startRowNumber, int startColumnNumber, ref List<string> selectedNodes)
        {
            var linkExist = _adjacencyMatrix[startRowNumber][startColumnNumber];
            if (!linkExist) return;

            var row = _nodes.Keys.ElementAt(startColumnNumber);
            if (selectedNodes.Contains(row) || !_visitingNodes.Add(startColumnNumber)) return;
            for (var i = 0; i < _nodes.Count; i++)
                GetParentObjects(startColumnNumber, i, ref selectedNodes);
            _visitingNodes.Remove(startColumnNumber);

            if (!selectedNodes.Contains(row)) selectedNodes.Add(row);
        }

        /// <summary>
        /// Columns are counted in _nodes enumeration order, so column c is taken as the node with
        /// index c. Every id inside a link list has an index, because GetAllNodes added it.
        /// </summary>
        private BitArray[] GetAdjacencyMatrix(IDictionary<string, IEnumerable<string>> links)
        {
            var matrix = new BitArray[_nodes.Count];
            for (var i = 0; i < _nodes.Count; i++)
                matrix[i] = new BitArray(_nodes.Count);

            var columnNumber = 0;
            foreach (var objects in _nodes)
            {
                if (links.TryGetValue(objects.Key, out var rowLinks))
                {
                    if (rowLinks != null)
                    {
                        foreach (var id in rowLinks)
                            matrix[_nodes[id]][columnNumber] = true;
                    }
                }

                columnNumber++;
            }

            return matrix;
        }

        /// <summary>
        /// Assigns increasing indices by first appearance, visiting each key and then its linked
        /// ids; a null link list contributes only its key.
        /// </summary>
        private IDictionary<string, int> GetAllNodes(IDictionary<string, IEnumerable<string>> links)
        {
            var nodes = new Dictionary<string, int>();
            var node = 0;

            foreach (var item in links)
            {
                if (!nodes.ContainsKey(item.Key))
                {
                    nodes.Add(item.Key, node);
                    node++;
                }

                if (item.Value == null)
                    continue;

                foreach (var linkedItem in item.Value)
                {
                    if (nodes.ContainsKey(linkedItem)) continue;

                    nodes.Add(linkedItem, node);
                    node++;
                }
            }

            return nodes;
        }
    }
}

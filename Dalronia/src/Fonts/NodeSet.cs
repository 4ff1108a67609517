/*
 * Holds an ordered list of path commands that can be added to, searched, indexed and enumerated. A
 * single command converts implicitly to a one-element set, so members that take a NodeSet also
 * accept one command.
 */
using System;
using System.Collections.Generic;



namespace Dalronia.Fonts
{
    internal class NodeSet : IEnumerable<PathCommand>
    {
        #region fields

        private List<PathCommand> paths;

        #endregion
        #region ctors

        public NodeSet()
        {
            paths = new List<PathCommand>();
        }

        public NodeSet(PathCommand path)
        {
            paths = new List<PathCommand>(1);
            paths.Add(path);
        }

        #endregion

        #region methods

        public void Add(PathCommand path)
        {
            paths.Add(path);
        }

        /// <summary>
        /// Linear scan using each command's Equals; duplicates are allowed, and a match is by value
        /// equality as PathCommand defines it.
        /// </summary>
        public bool Contains(PathCommand path)
        {
            foreach (PathCommand item in paths)
            {
                if (item.Equals(path))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region properties

        /// <summary>
        /// A set with no commands is empty, and so is a set holding one empty command; two empty
        /// commands are not.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                if (paths.Count == 0)
                {
                    return true;
                }
                if (paths.Count == 1 && paths[0].IsEmpty)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// True only when the set has exactly one command and it is of kind Point; empty and larger
        /// sets give false.
        /// </summary>
        public bool IsSinglePoint
        {
            get
            {
                if (paths.Count != 1)
                {
                    return false;
                }
                if (paths[0].Type == PathCommandKind.Point)
                {
                    return true;
                }
                return false;
            }
        }

        #endregion

        #region indexers

        /// <summary>
        /// Throws ArgumentOutOfRangeException outside 0..Count-1, as List does.
        /// </summary>
        public PathCommand this[int index]
        {
            get
            {
                return paths[index];
            }
        }

        #endregion

        #region static methods

        /// <summary>
        /// Each conversion wraps the command in a new one-element set.
        /// </summary>
        public static implicit operator NodeSet(PathCommand path)
        {
            return new NodeSet(path);
        }

        #endregion

        #region IEnumerable<PathCommand> members

        public int Count
        {
            get
            {
                return paths.Count;
            }
        }

        public IEnumerator<PathCommand> GetEnumerator()
        {
            return paths.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}

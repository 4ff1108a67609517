/*
 * Holds one relationship: its type, whether it points outside the package, and its target.
 * Internal targets are turned at construction into a slash-prefixed path relative to the package
 * base URI. GetTargetPart looks that path up in the package, dropping the first segment once if
 * the full path names no part.
 */
using System;
using System.Reflection;

namespace Dalronia.Packaging
{
    internal class PackageRelationship
    {
        private RelationshipsPart owner;
        private RelationshipType type;
        private bool isExternal;
        private string targetPath;
        internal PackageRelationship(RelationshipsPart relationshipsPart, string type, string target, bool external, PackagePart sourcePart)
        {
            owner = relationshipsPart;
            this.type = RelationshipType.Create(type);
            targetPath = target;
            isExternal = external;
            // Targets starting with "/" resolve from the package base URI. Any other target
            // resolves relative to the source part's URI, so it lands beside that part.
            if (!isExternal)
            {
                if (sourcePart != null)
                {
                    Uri u;
                    if (target.StartsWith("/"))
                    {
                        target = target.Substring(1);
                        u = new Uri(sourcePart.ParentPackage.BaseUri, target);
                    }
                    else
                    {
                        u = new Uri(sourcePart.Uri, target);
                    }
                    try
                    {
                        // Uses Uri's non-public UnescapePath by reflection when it exists, else
                        // the public UnescapeDataString. If any step throws, targetPath keeps the
                        // raw target string.
                        MethodInfo unescapePath = 
                            typeof(Uri).GetMethod("UnescapePath",
                            BindingFlags.Static | BindingFlags.NonPublic);
                        targetPath = sourcePart.ParentPackage.BaseUri.MakeRelativeUri(u).OriginalString;
                        if(unescapePath == null)
                        {
                            unescapePath = typeof(Uri).GetMethod("UnescapeDataString",
                                BindingFlags.Static | BindingFlags.Public);
                            targetPath = "/" + (string) unescapePath.Invoke(null, new object[] {targetPath});
                        }
                        else
                        {
                            targetPath = "/" + (string) unescapePath.Invoke(null, new object[] {targetPath, true});
                        }
                    }
                    catch
                    {
                    }
                    
                }
                else
                {
                    // Without a source part, as for package-level relationships or an unknown
                    // source, the target only gets a slash prefix.
                    targetPath = "/" + target;
                }
            }
        }

        public RelationshipType Type { get { return type; } }

        public bool IsExternal { get { return isExternal; } }
        public string Target { get { return targetPath; } }

        /// <summary>
        /// Only external targets convert; an internal one throws.
        /// </summary>
        public Uri ToUri()
        {
            if (isExternal)
                return new Uri(targetPath);
            throw new System.Exception();
        }

        /// <summary>
        /// If the path names no part, its first segment is dropped and stored back, so later calls
        /// use the shorter path: "/word/media/a.png" becomes "/media/a.png". A path with no second
        /// slash gives null and an empty target. External targets are looked up unchanged.
        /// </summary>
        public PackagePart GetTargetPart(out string target)
        {
            target = string.Empty;
            if (!isExternal)
                if (owner.ParentPackage[targetPath] == null)
                {
                    int k = targetPath.IndexOf('/', 1);
                    if (-1 == k)
                    {
                        return null;
                    }
                    targetPath = targetPath.Substring(k);
                }
            target = targetPath;
            return owner.ParentPackage[targetPath];
        }

        /// <summary>
        /// Same lookup and shortening, without reporting the path.
        /// </summary>
        public PackagePart GetTargetPart()
        {
            if (!isExternal)
                if (owner.ParentPackage[targetPath] == null)
                {
                    int k = targetPath.IndexOf('/', 1);
                    if (-1 == k)
                    {
                        return null;
                    }
                    targetPath = targetPath.Substring(k);
                }
            return owner.ParentPackage[targetPath];
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Dalronia.PDF {
  /// <summary>
  /// This class implements registry of ICC profiles.
  /// </summary>
  /// <remarks>
  /// The class includes support of some standard Adobe ICC profiles, which
  /// can be used for correct color conversion by printers support RIP technology.
  /// </remarks>
  internal class IccStore {
    /// <summary>
    /// This field contains default ICC registry (initialized from embedded ICCStore.xml).
    /// </summary>
    internal static IccStore Instance;

    static IccStore() {
      Instance = new IccStore(true);
    }

    /// <summary>List of ICC oranizations</summary>
    internal readonly ArrayList Registries = new ArrayList();
    /// <summary>Map from organization name to registry</summary>
    internal readonly Dictionary<string, IccRegistry> RegistriesByName = new Dictionary<string,IccRegistry>();

    /// <summary>Map from profile name to profile</summary>
    internal readonly Dictionary<string, IccProfile> ProfilesByName = new Dictionary<string, IccProfile>();

    private IccStore(bool loadEmbedded) {
      if (loadEmbedded) {
        LoadEmbeddedStore();
      }
    }

    /// <summary>
    /// This constructor will creates a registry without any profiles.
    /// </summary>
    public IccStore() {
    }

    /// <summary>
    /// This method loads the profiles of the embedded ICC store.
    /// </summary>
    public void LoadEmbeddedStore() {
      // Restore Adobe's ICC profiles from embedded XML resource.
      using (Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ICCStore.xml")) {
        LoadXml(new XmlTextReader(stream), false);
      }
    }

    /// <summary>
    /// Load registry contents from XML stream.
    /// </summary>
    /// <param name="xml">Input XML stream.</param>
    /// <param name="overwriteExistingData">Overwrite existing name or description</param>
    /// <returns>true if input stream has contents after end of ICC data.</returns>
    public bool LoadXml(XmlReader xml, bool overwriteExistingData) {
      // Skip the XML declaration, whitespace and comments so the reader sits on the root element;
      // a stream that ends before any element counts as empty input.
      while (xml.NodeType != XmlNodeType.Element) {
        if (!xml.Read()) {
          throw new Exception("Empty xml for ICC store.");
        }
      }
      if (xml.LocalName != "icc-store") {
        throw new Exception("Invalid root element in ICC store.");
      }
      // The root element is consumed here, so every later element is read as a child of icc-store;
      // false means the stream ended right after the root tag.
      bool empties = xml.Read();

      // Each branch must move the reader forward or hand it to a nested loader, otherwise the loop
      // would spin on the same node.
      while (empties) {
        switch (xml.NodeType) {
          case XmlNodeType.Element:
            if (xml.LocalName == "icc-registry") {
              string name = xml.GetAttribute("name");
              if (!String.IsNullOrEmpty(name)) {
                IccRegistry reg;
                // Registries are merged by name, so loading a second XML with the same
                // organization adds to the existing registry instead of duplicating it.
                if (!RegistriesByName.TryGetValue(name, out reg)) {
                  RegistriesByName[name] = reg = new IccRegistry(name, this);
                  Registries.Add(reg);
                }
                // The nested loader consumes the whole icc-registry element including its end tag
                // and reports whether anything follows it.
                empties = reg.LoadXml(xml, overwriteExistingData);
              } else {
                // An icc-registry without a name is not skipped as a subtree; only this start node
                // is passed over, so its child elements are then read at store level and ignored.
                goto default;
              }
            } else {
              // Skip on a non-empty element leaves the reader after its end tag, already on the
              // next node, so only an empty element needs a further Read to move past it.
              if (!xml.IsEmptyElement) {
                xml.Skip();
                empties = !xml.EOF;
              } else {
                empties = xml.Read();
              }
            }
            break;
          case XmlNodeType.EndElement:
            // The first end tag at this level closes icc-store; the reader steps past it and the
            // result tells the caller whether input remains.
            return xml.Read();
          default:
            empties = xml.Read();
            break;
        }
      }

      return false;
    }

    /// <summary>
    /// This method returns clone of registry.
    /// </summary>
    /// <remarks>
    /// It is safe to clone profile registry and use it without any synchronization in multiple threads.
    /// </remarks>
    /// <returns>Clone of profile registry.</returns>
    public IccStore Clone() {
      // The clone starts empty, so ProfilesByName is filled only through IccProfile.Clone as each
      // profile is copied.
      IccStore clone = new IccStore();
      foreach (IccRegistry registry in Registries) {
        IccRegistry registryClone = registry.Clone(clone);
        clone.Registries.Add(registryClone);
        // Later duplicates by name overwrite earlier ones in the map while the list keeps every
        // registry.
        clone.RegistriesByName[registryClone.Name] = registryClone;
      }
      return clone;
    }
    
    /// <summary>List of registries in this registry (each registry is instance of IccRegistry object).</summary>
    public ArrayList RegistryList {
      get {
        return Registries;
      }
    }

    /// <summary>
    /// This class represents organization name with set of ICC profiles.
    /// </summary>
    public class IccRegistry {
      /// <summary>
      /// Organization name, for example "Adobe".
      /// </summary>
      private readonly string name;
      /// <summary>
      /// This field represents profile registry.
      /// </summary>
      internal readonly IccStore Store;
      /// <summary>ArrayList of available profiles</summary>
      internal readonly ArrayList Profiles = new ArrayList(); // Simple one-index array is preferable here (avoid iteration with hashes)
      /// <summary>Map from ICC profile names to objects.</summary>
      internal readonly Hashtable ProfilesById = new Hashtable();

      /// <summary>
      /// This constructor creates an instance of ICC profiles set for organization.
      /// </summary>
      /// <param name="name">Organization name (may not be null or empty).</param>
      /// <param name="store">ICC registry.</param>
      public IccRegistry(string name, IccStore store) {
        this.name = name;
        this.Store = store;
      }

      /// <summary>
      /// This property returns organization name.
      /// </summary>
      public string Name {
        get {
          return name;
        }
      }

      internal bool LoadXml(XmlReader xml, bool overwriteExistingData) {
        // The reader is on the icc-registry start tag; this Read moves into its children.
        bool empties = xml.Read();

        while (empties) {
          switch (xml.NodeType) {
            case XmlNodeType.Element:
              if (xml.LocalName == "icc-profile") {
                string id = xml.GetAttribute("id");
                if (id != null && id.Length > 0) {
                  // Profiles are merged by id within one registry, so a repeated id refines the
                  // same profile object.
                  IccProfile pi = ProfilesById[id] as IccProfile;
                  if (pi == null) {
                    ProfilesById[id] = pi = new IccProfile(id, this);
                    Profiles.Add(pi);
                  }
                  empties = pi.LoadXml(xml, overwriteExistingData);
                } else {
                  goto default;
                }
              } else {
                if (!xml.IsEmptyElement) {
                  xml.Skip();
                  empties = !xml.EOF;
                } else {
                  empties = xml.Read();
                }
              }
              break;
            case XmlNodeType.EndElement:
              // Consumes the icc-registry end tag, which returns control to the store loop
              // positioned on the next sibling.
              return xml.Read();
            default:
              empties = xml.Read();
              break;
          }
        }

        return false;
      }

      /// <summary>
      /// This method clones registry.
      /// </summary>
      /// <param name="owner">Owner of new registry.</param>
      /// <returns>Cloned profile.</returns>
      public IccRegistry Clone(IccStore owner) {
        IccRegistry clone = new IccRegistry(name, owner);
        // Profiles keep their list order in the clone, and each profile clone registers its own
        // name in the new store.
        foreach (IccProfile profile in Profiles) {
          IccProfile profileClone = profile.Clone(clone);
          clone.Profiles.Add(profileClone);
          clone.ProfilesById[profileClone.Id] = profileClone;
        }
        return clone;
      }

      /// <summary>
      /// This property returns list of all profiles.
      /// </summary>
      /// <remarks>This property allows to iterate over profiles but doesn't allow to adding new profiles directly to the registry.</remarks>
      public ArrayList ProfileList {
        get {
          return Profiles;
        }
      }
    }

    /// <summary>
    /// This class represents one ICC profile.
    /// </summary>
    public class IccProfile {
      /// <summary>
      /// This field contains profile identifier in some organization.
      /// </summary>
      /// <example>"Adobe RGB (1998)".</example>
      private readonly string id;
      /// <summary>
      /// Readable name.
      /// </summary>
      /// <example>"Adobe RGB"</example>
      internal string name;
      /// <summary>
      /// Additional description.
      /// </summary>
      /// <example>"Adobe Photo Speciification"</example>
      internal string description;
      /// <summary>
      /// Parent organization.
      /// </summary>
      internal readonly IccRegistry Registry;
      /// <summary>
      /// Source model name.
      /// </summary>
      internal string Model;

      /// <summary>
      /// Creates empty ICC profile description object.
      /// </summary>
      /// <param name="id">Profile identifier (will be used to include profile contents in PDF file, may not be null or empty).</param>
      /// <param name="registry">Parent organization.</param>
      public IccProfile(string id, IccRegistry registry) {
        this.id = id;
        this.Registry = registry;
      }

      /// <summary>
      /// This property returns profile identifier.
      /// </summary>
      public string Id {
        get {
          return id;
        }
      }

      /// <summary>
      /// This property returns profile name.
      /// </summary>
      /// <remarks>
      /// Name is always non-zero string without any leading or trailing whitespaces.
      /// </remarks>
      public string Name {
        get {
          return name;
        }
      }

      /// <summary>
      /// This method retrieves profile from XML stream.
      /// </summary>
      /// <param name="xml">XML stream.</param>
      /// <param name="overwriteExistingData">Overwrite existing name or description</param>
      /// <returns>true, if there is some contents in XML stream after profile data.</returns>
      internal bool LoadXml(XmlReader xml, bool overwriteExistingData) {
        // Reads are positioned like the registry loader: start tag in, end tag consumed on return.
        bool empties = xml.Read();

        while (empties) {
          switch (xml.NodeType) {
            case XmlNodeType.Element:
              switch (xml.LocalName) {
                case "name":
                  {
                    // Remove old name
                    string oldname = name;
                    // Existing values are kept unless overwriting is requested, and an empty
                    // element never clears a value. For example, with overwrite off and name "A"
                    // already set, a later name element is skipped.
                    if (!overwriteExistingData && !String.IsNullOrEmpty(name) || xml.IsEmptyElement) {
                      goto default;
                    }
                    // ReadString leaves the reader on the name end tag; the Read below moves past
                    // it.
                    name = xml.ReadString();
                    // Register name of profile
                    if (!String.IsNullOrEmpty(oldname)) {
                      // The old name is removed before the new one is added so the store-wide name
                      // map never keeps a stale entry pointing to this profile.
                      Registry.Store.ProfilesByName.Remove(oldname);
                    }
                    if (!String.IsNullOrEmpty(name)) {
                      // Names are unique across the whole store, not per registry; a later profile
                      // with the same name replaces the earlier map entry.
                      Registry.Store.ProfilesByName[name] = this;
                    }
                    empties = xml.Read();
                    break;
                  }
                case "description":
                  if (!overwriteExistingData && !String.IsNullOrEmpty(description) || xml.IsEmptyElement) {
                    goto default;
                  }
                  description = xml.ReadString();
                  empties = xml.Read();
                  break;
                case "model":
                  if (!overwriteExistingData && !String.IsNullOrEmpty(Model) || xml.IsEmptyElement) {
                    goto default;
                  }
                  Model = xml.ReadString();
                  empties = xml.Read();
                  break;
                default:
                  if (!xml.IsEmptyElement) {
                    xml.Skip();
                    empties = !xml.EOF;
                  } else {
                    empties = xml.Read();
                  }
                  break;
              }
              break;
            case XmlNodeType.EndElement:
              return xml.Read();
            default:
              empties = xml.Read();
              break;
          }
        }

        return false;
      }
      
      /// <summary>
      /// This method clones profile object.
      /// </summary>
      /// <param name="owner">Parent organization for cloned profile.</param>
      /// <returns>Copy of the profile object.</returns>
      public IccProfile Clone(IccRegistry owner) {
        IccProfile clone = new IccProfile(id, owner);
        clone.name = this.name;
        clone.description = this.description;
        clone.Model = this.Model;
        // Register name of profile
        if (!String.IsNullOrEmpty(clone.name)) {
          // Registers in the owner's store, so cloning into a fresh store rebuilds the name index
          // there.
          owner.Store.ProfilesByName[clone.name] = clone;
        }
        return clone;
      }
    }
  }
}

/*
 * Represents one named optional-content group: its display and usage properties, and the rule that
 * decides whether it is visible in a given ViewContext. Equality and hashing depend only on the
 * view object, or on the name when no view object is given, so groups work as keys in the
 * configuration's dictionaries and sets.
 */
using System;

namespace Dalronia.Drawing.OptionalContent
{
	class ContentGroup : IContentVisibility , IEquatable<ContentGroup>
	{
		/// <summary>
		/// The group's identity; Equals and GetHashCode use nothing else.
		/// </summary>
		private readonly object m_ViewObject;
		private Publisher.Output.OutputContext m_Output;
		private string m_ContentType;
		private string m_Creator;
		private string m_Name;
		private bool useExport;
		private float minimumZoom;
		private string language;
		private bool usePrintState;
		private string displayLabel;
		/// <summary>
		/// MinimumZoom starts at 0 and MaximumZoom at positive infinity.
		/// </summary>
		private float maximumZoom = float.PositiveInfinity;
		private bool useViewState;
		private string user;
		private ContentPart audience;
		private UsageFlags m_Intent = UsageFlags.View;
		internal ContentGroup(string name, object viewObject, Publisher.Output.OutputContext output)
		{
			m_Name = name;
			m_ViewObject = viewObject == null ? (object)name : viewObject;
			this.m_Output = output;
			// All three per-mode flags start true, so when the configuration default is null and
			// nothing else applies, the group is visible in every mode.
			this.useViewState = this.usePrintState = this.useExport = true;
		}
		public string Language
		{
			get { return this.language; }
			set { this.language = value; }
		}

		public float MinimumZoom
		{
			get { return this.minimumZoom; }
			set { this.minimumZoom = value; }
		}
		public string ContentType
		{
			get { return this.m_ContentType; }
			set { this.m_ContentType = value; }
		}
		public UsageFlags Intent
		{
			get { return this.m_Intent; }
			set { this.m_Intent = value; }
		}
		public float MaximumZoom
		{
			get { return this.maximumZoom; }
			set { this.maximumZoom = value; }
		}

		public bool CanPrint
		{
			get { return this.usePrintState; }
			set { this.usePrintState = value; }
		}

		public string DisplayLabel
		{
			get { return this.displayLabel; }
			set { this.displayLabel = value; }
		}

		public bool ViewEnabled
		{
			get { return this.useViewState; }
			set { this.useViewState = value; }
		}

		public string User
		{
			get { return this.user; }
			set { this.user = value; }
		}

		public ContentPart Audience
		{
			get { return this.audience; }
			set { this.audience = value; }
		}

		public string Name
		{
			get
			{
				return this.m_Name;
			}
		}
		public bool ExportEnabled
		{
			get { return this.useExport; }
			set { this.useExport = value; }
		}

		public Publisher.Output.OutputContext Output
		{
			get { return this.m_Output; }
		}

		public string Creator
		{
			get { return this.m_Creator; }
			set { this.m_Creator = value; }
		}

		/// <summary>
		/// Decides by precedence. A context override wins first. Next, a usage state for the
		/// current mode with any of the six checked flags set hides the group. After that comes a
		/// configuration override, then the configuration default, and last this group's own flag
		/// for the mode. An unknown mode only throws when no earlier step decided.
		/// </summary>
		public bool IsVisible(ViewContext context)
		{
			bool v;
			if (!context.VisibilityOverrides.TryGetValue(this, out v))
			{
				if (context.configuration.groupStates.ContainsKey(this))
				{
					ContentUsage state = ContentUsage.None;
					switch (context.Mode)
					{
						case UsageKind.View:
							state = context.configuration.groupStates[this].View;
							break;

						case UsageKind.Print:
							state = context.configuration.groupStates[this].Print;
							break;

						case UsageKind.Export:
							state = context.configuration.groupStates[this].Export;
							break;
					}
					// Any one of these six bits hides the group; a state of None, or one with only
					// other bits, falls through to the overrides.
					if ((state & ContentUsage.Export) != 0) return false;
					if ((state & ContentUsage.Language) != 0) return false;
					if ((state & ContentUsage.Print) != 0) return false;
					if ((state & ContentUsage.User) != 0) return false;
					if ((state & ContentUsage.View) != 0) return false;
					if ((state & ContentUsage.Zoom) != 0) return false;
				}

				if (context.configuration.groupOverrides.TryGetValue(this, out v))
				{
					return v;
				}

				if (context.configuration.defaultVisibility.HasValue)
				{
					return context.configuration.defaultVisibility.Value;
				}

				switch (context.Mode)
				{
					case UsageKind.View:
						return this.useViewState;
					case UsageKind.Print:
						return this.usePrintState;
					case UsageKind.Export:
						return this.useExport;
					default:
						throw new InvalidOperationException("Unknown SmthMode");
				}
			}
			return v;
		}
		public bool Equals(ContentGroup other)
		{
			// Groups with the same view object are equal even if their flags differ; without view
			// objects, groups with the same name are equal.
			return other != null && Equals(m_ViewObject, other.m_ViewObject);
		}
		public override bool Equals(object other)
		{
			return Equals(other as ContentGroup);
		}
		public override int GetHashCode()
		{
			return m_ViewObject.GetHashCode();
		}
	}
}

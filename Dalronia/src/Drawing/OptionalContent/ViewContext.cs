/*
 * Carries what ContentGroup.IsVisible reads: a configuration (a fresh one with default visibility
 * true when none is given), the usage mode, and per-context overrides that take precedence over
 * the configuration.
 */
using Dalronia.Collections;

namespace Dalronia.Drawing.OptionalContent
{
	class ViewContext
	{
		internal ContentConfig configuration;
		private UsageKind m_Mode;
		private readonly ChainedDictionary<ContentGroup, bool> m_VisibilityOverrides = new ChainedDictionary<ContentGroup, bool>();

		public ViewContext()
		{
			configuration = new ContentConfig();
		}

		public ViewContext(ContentConfig configuration)
		{
			this.configuration = configuration;
		}

		public ChainedDictionary<ContentGroup, bool> VisibilityOverrides
		{
			get { return m_VisibilityOverrides; }
		}

		public UsageKind Mode
		{
			get { return m_Mode; }
			set { m_Mode = value; }
		}
	}
}

using System;
using System.Collections.Generic;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Models;

namespace Calvovo.Mobile.IServices.Common.Utilities
{
	/// <summary>
	/// Generic means to provide a convenient way to construct
	/// environment-specific variables through an indexer.
	/// Provide a dictionary where the key represents the variable
	/// name, mapped to a dictionary of (Environment,String)
	/// </summary>
	public class EnvironmentConfiguration : IEnvironmentConfiguration
	{
		private readonly Dictionary<string, Dictionary<Environments, string>> configuration;

		public EnvironmentConfiguration(Environments environment, Dictionary<string, Dictionary<Environments, string>> configuration)
		{
			this.configuration = configuration;
			// Environment stays settable, so later lookups follow the new value.
			Environment = environment;
		}

		public Environments Environment { get; set; }

		public string this[string key]
		{
			get
			{
				// Throws KeyNotFoundException when the key is unknown or has no entry for the
				// current Environment.
				return configuration[key][Environment];
			}
		}
	}
}

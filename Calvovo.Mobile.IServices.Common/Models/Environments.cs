/*
 * Deployment targets that can be selected through IEnvironmentConfiguration.Environment.
 */
namespace Calvovo.Mobile.IServices.Common.Models
{
	public enum Environments
	{
		Development,
		DevEnv,
		BusinessTest,
		Localhost,
        AcceptanceTest,
        ProductionMaintenance,
        ProductionUAT,
		Production
	}
}

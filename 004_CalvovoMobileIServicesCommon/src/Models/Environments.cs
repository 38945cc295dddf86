namespace Calvovo.Mobile.IServices.Common.Models
{
	/// <summary>
	/// Members are numbered in declared order, so reordering them changes their underlying values.
	/// </summary>
	public enum Environments
	{
		Local,
		Virtual,
		Development1,
		Development2,
        IntegratedTest1,
        IntegratedTest2,
        UserAcceptance,
		Production
	}
}

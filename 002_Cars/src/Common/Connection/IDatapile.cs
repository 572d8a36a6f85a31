/*
 * Opens transactions through which datapile entries are looked up, inserted or ensured.
 */
namespace Common.Connection
{
	public interface IDatapile
	{
		IDatapileTransaction transaction();
	}
}

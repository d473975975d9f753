using System.Collections.Generic;
using SQLite;
using Xamarin.Forms;

namespace XFappPrueba
{
	/// <summary>
	/// The best scores table, on the connection that the platform's ISQLite gives.
	/// </summary>
	public class DataAccess
	{
		SQLiteConnection dbConn;

		public DataAccess()
		{
			dbConn = DependencyService.Get<ISQLite>().GetConnection();
			dbConn.CreateTable<Records>();
		}

		public List<Records> GetAllRecords()
		{
			return dbConn.Table<Records>().ToList();
		}

		public int SaveRecords(Records records)
		{
			return dbConn.Insert(records);
		}

		public int EditRecords(Records records)
		{
			return dbConn.Update(records);
		}
	}
}

using System;
using System.IO;
using SQLite;

namespace XFappPrueba.Consola
{
	/// <summary>
	/// This head's ISQLite: the database file in the user's local application data folder, or in
	/// the folder given.
	/// </summary>
	public class SQLite_Consola : ISQLite
	{
		readonly string carpeta;

		public SQLite_Consola() : this(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create))
		{
		}

		public SQLite_Consola(string carpeta)
		{
			this.carpeta = carpeta;
		}

		public SQLiteConnection GetConnection()
		{
			Directory.CreateDirectory(carpeta);
			return new SQLiteConnection(Path.Combine(carpeta, "XFappPrueba.db3"));
		}
	}
}

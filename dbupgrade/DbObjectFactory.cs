namespace dbupgrade
{
	/// <summary>
	/// This abstract class has implementation for factory methods for upgradation, import
	/// and export. You can directly create the objects for the respective class.
	/// This can be done only for the kind of dbs this package supports but to keep it
	/// flexible we decided to use the factory project pattern.
	/// </summary>
	public abstract class DbObjectFactory
	{
		/// <summary>
		/// This function retuns the object of class Db depending on which database it is to 
		/// be instantiated.
		/// </summary>
		/// <returns>returns a Db object. The object can be of type DbOracle or DbSQLServer</returns>
		public static Db CreateDb(string strDbType, ref DbSettings settings)
		{
			Db db = null;
			// Any type string other than DB_ORACLE, including null or a misspelling, falls through
			// to SQL Server.
			if(strDbType == DbLocals.DB_ORACLE)
				db = new DbOracle(ref settings);
			else
				db = new DbSQLServer(ref settings);
			return db;
		}
		/// <summary>
		/// This function retuns the object of class DbSettings depending on which database it is to 
		/// be instantiated.
		/// </summary>
		/// <returns>returns a DbSettings object. The object can be of type DbOracleSettings or DbSQLServerSettings</returns>
		public static DbSettings CreateDbSettings(string strDbType)
		{
			DbSettings settings = null;
			// This uses the same test as CreateDb, so passing the same string to both gives a
			// matching Db and settings pair.
			if(strDbType == DbLocals.DB_ORACLE)
				settings = new DbOracleSettings();
			else
				settings = new DbSQLServerSettings();
			return settings;
		}		
	}
}

/*
 * Holds a two-part schema version (major and minor, both 0 when default-constructed) and compares,
 * copies and formats it. IsEqual, IsOlderThan and IsNewerThan order versions by major, then minor,
 * while the > and < operators follow their own rule. IsValid and HasScorecard test the version
 * against limits taken from DbLocals.
 */
using System;

namespace dbupgrade
{
	/// <summary>
	/// Summary description for DbVersion.
	/// </summary>
	public class DbVersion
	{
		// Member Attributes
		int verMajor;
		int verMinor;

		public DbVersion()
		{
			verMajor = 0;
			verMinor = 0;
		}
		public DbVersion(int major, int minor)
		{
			verMajor = major;
			verMinor = minor;
		}

		//Operators
		public static bool operator == (DbVersion c1, DbVersion c2)
		{
			// Both operands are dereferenced, so comparing with null throws NullReferenceException
			// instead of returning a result.
			bool bRes = false;
			if(c1.verMajor == c2.verMajor && c1.verMinor == c2.verMinor)
				bRes = true;
			return bRes ;
		}
		public static bool operator != (DbVersion c1, DbVersion c2)
		{
			bool bRes = false;
			if(c1.verMajor != c2.verMajor || c1.verMinor != c2.verMinor)
				bRes = true;
			return bRes;
		}
		/// <summary>
		/// Only the minor parts are compared when c1's major is less than or equal to c2's. For
		/// example, 1.5 &gt; 2.3 is true and 3.0 &gt; 2.9 is false. IsNewerThan gives the ordinary
		/// ordering.
		/// </summary>
		public static bool operator > (DbVersion c1, DbVersion c2)
		{
			bool bRes = false;
			if((bRes = (c1.verMajor <= c2.verMajor)) == true)
				bRes = (c1.verMinor > c2.verMinor);
			return bRes;
		}
		public static bool operator < (DbVersion c1, DbVersion c2)
		{
			bool bRes = false;
			// This mirrors >: the minors are compared only when c1's major is at least c2's, so
			// 3.0 < 2.9 is true and 1.9 < 2.0 is false.
			if((bRes = (c1.verMajor >= c2.verMajor)) == true)
				bRes = (c1.verMinor < c2.verMinor);
			return bRes;
		}

		/// <summary>
		/// Equals and GetHashCode keep object identity, so two separate instances holding the same
		/// numbers match under == and IsEqual but not under Equals.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		public override bool Equals(object obj)
		{
			return base.Equals(obj);
		}
		//Getter and Setter methods
		public int GetMajor()
		{
			return verMajor;
		}
		public void SetMajor(int nValue)
		{
			verMajor = nValue;
		}
		public int GetMinor()
		{
			return verMinor;
		}
		public void SetMinor(int nValue)
		{
			verMinor = nValue;
		}

		//Comparing functions
		public bool IsEqual(DbVersion theVersion)
		{
			return ((verMajor == theVersion.GetMajor()) && (verMinor == theVersion.GetMinor()));
		}
		public bool IsOlderThan(DbVersion theVersion)
		{
			return ((verMajor < theVersion.GetMajor()) ||
				(verMajor == theVersion.GetMajor() && verMinor < theVersion.GetMinor()));
		}
		public bool IsNewerThan(DbVersion theVersion)
		{
			return ((verMajor > theVersion.GetMajor()) ||
				(verMajor == theVersion.GetMajor() && verMinor > theVersion.GetMinor()));
		}
		
		//Misc Functions
		public void CopyFrom(DbVersion theVersion)
		{
			verMajor = theVersion.GetMajor();
			verMinor = theVersion.GetMinor();
		}
		public string String()
		{
			// The result is the major, the DbLocals dot symbol, then the minor, the same shape
			// Db.GetABMDbVersion builds.
			return verMajor.ToString() + DbLocals.DB_DOT_SYMBOL + verMinor.ToString();
		}

		// Functions related to upgradation of the databases
		public int GetLastMinorVersionNumber()
		{
			return verMinor;
		}
		public void SetVersion(int theVerMajor, int theVerMinor)
		{
			verMajor = theVerMajor;
			verMinor = theVerMinor;
		}
		public void IncrementMajor()
		{
			// Starting a new major resets the minor, so 4.7 becomes 5.0.
			verMajor++;
			verMinor = 0;
		}
		public bool IsValid()
		{
			DbVersion baseVer = new DbVersion();
			baseVer.SetVersion(DbLocals.DB_MIN_VERSION_MAJOR, 
								DbLocals.DB_MIN_VERSION_MINOR);
			// A version exactly at the DbLocals minimum counts as valid, while anything below it
			// in major-then-minor order does not.
			return (IsEqual(baseVer) || IsNewerThan(baseVer));
		}
		public bool HasScorecard()
		{
			DbVersion score = new DbVersion();
			score.SetVersion(DbLocals.DB_NOSCORE_VERSION_MAJOR, 
                        DbLocals.DB_NOSCORE_VERSION_MINOR);
			// Only a strictly newer version counts, so a version equal to the no-scorecard limit
			// returns false.
			return IsNewerThan(score);
		}
	}
}

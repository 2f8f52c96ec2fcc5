/*
 * Tests the business object directly against a fresh database, one StreamContext per test, closed
 * in Dispose. Each test builds entities with Entity, runs a method through TestDb.Logic, and
 * checks the first exception's Logistic code or reads the table through TestDb. Trans is committed
 * before the test reads or changes the table through TestDb's own connections, and before each
 * later step that depends on the earlier writes.
 */
using System;
using System.Data;

using Xunit;

using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.UserPanel;

namespace UID02213A.Tests
{
	/// <summary>
	/// The business object on a fresh database, joined as the page joins it.
	/// </summary>
	public class UID02213AMTests : IDisposable
	{
		/// <summary>
		/// One context is shared by every business call in a test, so their writes stay pending
		/// until Commit.
		/// </summary>
		private StreamContext Trans;

		public UID02213AMTests()
		{
			TestDb.Fresh();
			Trans = new StreamContext("UID02213A");
			// The tests add, update and delete through this context, so it is opened writeable.
			Trans.Writeable = true;
		}

		public void Dispose()
		{
			Trans.Close();
		}

		private static UID02213AE Entity(string PN_TP_CODE, string PN_TP_NAME01 = "", string PN_TP_RMKS = "")
		{
			UID02213AE objEntity = new UID02213AE();
			objEntity.PN_TP_CODE = PN_TP_CODE;
			objEntity.PN_TP_NAME01 = PN_TP_NAME01;
			objEntity.PN_TP_RMKS = PN_TP_RMKS;
			return objEntity;
		}

		/// <summary>
		/// Returns "" when there is no exception; otherwise only the first exception's code is
		/// returned.
		/// </summary>
		private static string Logistic(UID02213AE objEntity)
		{
			return objEntity.Exceptions.Count == 0 ? "" : objEntity.Exceptions[0].Logistic;
		}

		/// <summary>
		/// UDEF_CODE picks the move (FIRST, LAST, NEXT, PREV, LOOKUP, or empty for the given code).
		/// PN_TP_CODE is the current record that the move starts from.
		/// </summary>
		private UID02213AE Retrieve(string UDEF_CODE, string PN_TP_CODE = "", string ZZLOGON_ID = "DEMO")
		{
			XEventArgs objArgs = new XEventArgs();
			objArgs.UDEF_CODE = UDEF_CODE;
			return TestDb.Logic(Trans, ZZLOGON_ID).Retrieves(objArgs, Entity(PN_TP_CODE));
		}

		[Fact]
		public void AddNew_StoresTheCodeWithItsAddStampAndTheLogonsSecurityCodes()
		{
			UID02213AE objEntity = TestDb.Logic(Trans).AddNew(Entity("A1", "Bolt", "steel"));
			Trans.Commit();

			Assert.Empty(objEntity.Exceptions);
			Assert.Equal("Verified", objEntity.DATA_STATUS_CODE);
			Assert.Equal("Bolt", TestDb.Scalar("SELECT PN_TP_NAME01 FROM PNTPCDM WHERE PN_TP_CODE = 'A1'"));
			Assert.Equal("DEMO", TestDb.Scalar("SELECT ZADD_USER FROM PNTPCDM WHERE PN_TP_CODE = 'A1'"));
			Assert.Equal(DateTime.Today, Convert.ToDateTime(TestDb.Scalar("SELECT ZADD_DATE FROM PNTPCDM WHERE PN_TP_CODE = 'A1'")).Date);
			Assert.Equal("DEMO", TestDb.Scalar("SELECT ZSECURITY_CODE1 FROM PNTPCDM WHERE PN_TP_CODE = 'A1'"));
			// SQLite integers come back as long, hence 50L. ZCHG_DATE stays NULL, because only
			// Update sets the change stamp.
			Assert.Equal(50L, TestDb.Scalar("SELECT ZSECURITY_RIGHT FROM PNTPCDM WHERE PN_TP_CODE = 'A1'"));
			Assert.IsType<DBNull>(TestDb.Scalar("SELECT ZCHG_DATE FROM PNTPCDM WHERE PN_TP_CODE = 'A1'"));
		}

		[Fact]
		public void AddNew_RejectsAMissingFieldAnExistingCodeAndALogonWithoutTheRight()
		{
			TestDb.AddRow("A1", "Bolt");

			// A code of only spaces counts as missing, the same as an empty name.
			Assert.Equal("DataMiss", Logistic(TestDb.Logic(Trans).AddNew(Entity("  ", "Bolt"))));
			Assert.Equal("DataMiss", Logistic(TestDb.Logic(Trans).AddNew(Entity("B1", ""))));
			Assert.Equal("DataExist", Logistic(TestDb.Logic(Trans).AddNew(Entity("A1", "Nut"))));
			Trans.Commit();
			// Removing the ADDNEW row from ZZDOCSRIGHT takes the right away from every logon in
			// this database.
			TestDb.Exec("DELETE FROM ZZDOCSRIGHT WHERE RIGHT_CODE = 'ADDNEW'");
			Assert.Equal("NotAddnewRight", Logistic(TestDb.Logic(Trans).AddNew(Entity("B1", "Nut"))));
			Trans.Commit();
			// Only the seed row remains, so none of the four refused calls wrote anything.
			Assert.Equal(1L, TestDb.Scalar("SELECT COUNT(*) FROM PNTPCDM"));
		}

		[Fact]
		public void Update_ChangesNameAndRemarksAndSetsTheChangeStamp()
		{
			TestDb.AddRow("A1", "Bolt");

			UID02213AE objEntity = TestDb.Logic(Trans).Update(Entity("A1", "Hex bolt", "zinc"));
			Trans.Commit();

			Assert.Empty(objEntity.Exceptions);
			Assert.Equal("Hex bolt", TestDb.Scalar("SELECT PN_TP_NAME01 FROM PNTPCDM WHERE PN_TP_CODE = 'A1'"));
			Assert.Equal("zinc", TestDb.Scalar("SELECT PN_TP_RMKS FROM PNTPCDM WHERE PN_TP_CODE = 'A1'"));
			Assert.Equal("DEMO", TestDb.Scalar("SELECT ZCHG_USER FROM PNTPCDM WHERE PN_TP_CODE = 'A1'"));
			Assert.NotEqual("", objEntity.UZCHG_DATE);
			// Updating a code that is not in the table reports DataNotFd and does not add a row.
			Assert.Equal("DataNotFd", Logistic(TestDb.Logic(Trans).Update(Entity("Z9", "Nut"))));
		}

		[Fact]
		public void Delete_RemovesTheRowAndReportsAnUnknownCode()
		{
			TestDb.AddRow("A1", "Bolt");

			Assert.Empty(TestDb.Logic(Trans).Delete(Entity("A1")).Exceptions);
			Trans.Commit();

			Assert.Equal(0L, TestDb.Scalar("SELECT COUNT(*) FROM PNTPCDM"));
			// A second delete of the same code finds nothing.
			Assert.Equal("DataNotFd", Logistic(TestDb.Logic(Trans).Delete(Entity("A1"))));
		}

		[Fact]
		public void Retrieves_BrowsesThreeRowsAndReportsTheEnds()
		{
			// On an empty table, FIRST reports DataBlank. The commit frees the table before AddRow
			// writes to it.
			Assert.Equal("DataBlank", Logistic(Retrieve("FIRST")));
			Trans.Commit();
			TestDb.AddRow("A", "Alpha");
			TestDb.AddRow("B", "Beta");
			TestDb.AddRow("C", "Gamma");

			Assert.Equal("A", Retrieve("FIRST").PN_TP_CODE);
			Assert.Equal("C", Retrieve("LAST").PN_TP_CODE);
			Assert.Equal("C", Retrieve("NEXT", "B").PN_TP_CODE);
			Assert.Equal("B", Retrieve("PREV", "C").PN_TP_CODE);
			// An empty move reads the record whose code is given.
			UID02213AE objEntity = Retrieve("", "B");
			Assert.Equal("Beta", objEntity.PN_TP_NAME01);
			Assert.Equal("Verified", objEntity.DATA_STATUS_CODE);
			// Moving past either end reports DataBOF or DataEOF instead of wrapping round.
			Assert.Equal("DataBOF", Logistic(Retrieve("PREV", "A")));
			Assert.Equal("DataEOF", Logistic(Retrieve("NEXT", "C")));
		}

		[Fact]
		public void Retrieves_FollowsTheOrderSettingLookupAndTheDataRight()
		{
			TestDb.AddRow("A", "Alpha");
			TestDb.AddRow("B", "Beta");
			// C has right 60, above the DEMO logon's, so it is hidden and LAST gives B rather than
			// C.
			TestDb.AddRow("C", "Gamma", 60);

			Assert.Equal("B", Retrieve("LAST").PN_TP_CODE);
			Trans.Commit();
			// With ZZOrderByAsc set to NO the order is reversed: FIRST is the highest visible
			// code, B, and NEXT from B goes down to A.
			TestDb.Exec("INSERT INTO ZZSETTING (SETTING_NAME, SETTING_VALUE) VALUES ('ZZOrderByAsc', 'NO')");
			Assert.Equal("B", Retrieve("FIRST").PN_TP_CODE);
			Assert.Equal("A", Retrieve("NEXT", "B").PN_TP_CODE);

			XEventArgs objArgs = new XEventArgs();
			objArgs.UDEF_CODE = "LOOKUP";
			// "lph" matches inside "Alpha", so the lookup is a part match on the chosen column.
			objArgs.Data["LOOKUP_DATA"] = "lph";
			objArgs.Data["LOOKUP_COLUMN_NAME"] = "PN_TP_NAME01";
			Assert.Equal("A", TestDb.Logic(Trans).Retrieves(objArgs, Entity("")).PN_TP_CODE);
		}

		[Fact]
		public void Default_FillsOnlyEmptyFields()
		{
			TestDb.Exec("INSERT INTO ZZDEFAULT (UID_CODE, COLUMN_NAME, DEFAULT_VALUE) VALUES ('UID02213A', 'PN_TP_NAME01', 'New part'), ('UID02213A', 'PN_TP_RMKS', 'none')");

			// Only empty fields are filled. The remarks keep "kept", and the code stays empty
			// because ZZDEFAULT has no row for it.
			UID02213AE objEntity = TestDb.Logic(Trans).Default(Entity("", "", "kept"));

			Assert.Equal("New part", objEntity.PN_TP_NAME01);
			Assert.Equal("kept", objEntity.PN_TP_RMKS);
			Assert.Equal("", objEntity.PN_TP_CODE);
		}

		[Fact]
		public void Search_ReturnsTheMatchingRowsOfTheListQueryWithTheirKeyTokens()
		{
			TestDb.AddRow("A", "Alpha");
			TestDb.AddRow("B", "Beta");
			TestDb.AddRow("C", "Alpine");
			XEventArgs objArgs = new XEventArgs();
			objArgs.Top = 10;
			// T1 names the column and V1 the text. "Alp" matches Alpha and Alpine but not Beta, in
			// code order, so Alpine is row 1 and carries C's key token.
			objArgs.Data["T1"] = "PNTPCDM.PN_TP_NAME01";
			objArgs.Data["V1"] = "Alp";

			DataTable objWxf = TestDb.Logic(Trans).Search(objArgs, Entity("")).Wxf;

			Assert.Equal(2, objWxf.Rows.Count);
			Assert.Equal("Alpine", objWxf.Rows[1]["PN_TP_NAME01"]);
			Assert.Equal(Entity("C").PK_DATA, objWxf.Rows[1]["PK_DATA"]);

			Trans.Commit();
			for (int i = 10; i < 22; i++)
			{
				TestDb.AddRow("D" + i, "Alp " + i);
			}
			// There are now 14 matches (Alpha, Alpine, and "Alp 10" to "Alp 21"), and Top = 12
			// caps the result at 12.
			objArgs.Top = 12;
			Assert.Equal(12, TestDb.Logic(Trans).Search(objArgs, Entity("")).Wxf.Rows.Count);
		}

		[Fact]
		public void ALogonWithoutTheAccessRightIsRefused()
		{
			TestDb.AddRow("A", "Alpha");

			// NOBODY is refused for both browsing and searching.
			Assert.Equal("NotAccessRight", Logistic(Retrieve("FIRST", "", "NOBODY")));
			Assert.Equal("NotAccessRight", Logistic(TestDb.Logic(Trans, "NOBODY").Search(new XEventArgs(), Entity(""))));
		}
	}
}

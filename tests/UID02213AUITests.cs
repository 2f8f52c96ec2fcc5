/*
 * Drives the whole page one request at a time against a fresh database seeded with codes A, B and
 * C, and checks the rendered HTML. Post adds the DEMO live block to each request's fields. Code
 * and ListRows read the current record's code and the list rows back out of the HTML. Tests that
 * need state between requests, such as the lookup, pass one shared session to each call.
 */
using System.Text.RegularExpressions;
using System.Web;

using Xunit;

namespace UID02213A.Tests
{
	/// <summary>
	/// The page driven as its host drives it, one request a call, read from the rendered HTML.
	/// </summary>
	public class UID02213AUITests
	{
		public UID02213AUITests()
		{
			TestDb.Fresh();
			TestDb.AddRow("A", "Alpha");
			TestDb.AddRow("B", "Beta");
			TestDb.AddRow("C", "Gamma");
		}

		private static string Post(string sFields, System.Web.SessionState.HttpSessionStateContainer objSession = null)
		{
			return TestDb.Page("ZZLiveBlock=DEMO&" + sFields, objSession);
		}

		private static string Code(string sHtml)
		{
			return TestDb.Value(sHtml, "Txt_PNTPCDM_PN_TP_CODE");
		}

		private static MatchCollection ListRows(string sHtml)
		{
			// This depends on data-token being the last attribute of each list row. Group 1 is the
			// row's key token and group 2 its first cell, the code.
			return Regex.Matches(sHtml, "data-token=\"([^\"]*)\"><td>([^<]*)</td>");
		}

		[Fact]
		public void Open_ShowsTheFirstRecordTheCaptionsAndTheListOrTheLinkedRecord()
		{
			string sHtml = TestDb.Page("ZZLiveBlock=DEMO");

			Assert.Equal("A", Code(sHtml));
			Assert.Equal("Alpha", TestDb.Value(sHtml, "Txt_PNTPCDM_PN_TP_NAME01"));
			Assert.Equal("remarks of A", TestDb.Value(sHtml, "Txt_PNTPCDM_PN_TP_RMKS"));
			Assert.Contains("Part type name *", sHtml);
			Assert.Equal(3, ListRows(sHtml).Count);
			// The first row, A, is marked as the current record. The apostrophe appears as &#39;
			// because the onclick text is HTML-encoded.
			Assert.Contains("class=\"pointer\" onclick=\"return zzPick(&#39;" + ListRows(sHtml)[0].Groups[1].Value, sHtml);
			// A lnk_ field opens the page at that code instead of at the first record.
			Assert.Equal("B", Code(TestDb.Page("ZZLiveBlock=DEMO&lnk_PNTPCDM_PN_TP_CODE=B")));
		}

		[Fact]
		public void Next_ShowsTheNextRecord()
		{
			Assert.Equal("B", Code(Post("ZZEventArgs=RETRIEVE:NEXT&ZZEventStatus=VIEW&Txt_PNTPCDM_PN_TP_CODE=A")));
		}

		[Fact]
		public void DefaultThenAddNew_StoresARecordThatTheListShows()
		{
			// DEFAULT in ADDNEW status returns the page still in ADDNEW with the code field
			// editable.
			string sHtml = Post("ZZEventArgs=DEFAULT&ZZEventStatus=ADDNEW&Txt_PNTPCDM_PN_TP_CODE=&Txt_PNTPCDM_PN_TP_NAME01=");
			Assert.Equal("ADDNEW", TestDb.Value(sHtml, "ZZEventStatus"));
			Assert.DoesNotContain("name=\"Txt_PNTPCDM_PN_TP_CODE\" class=\"zzfield\" readonly", sHtml);

			// Save posts the current status, ADDNEW, as the event, with ZZVIEW_STATUS_CODE. On
			// success the page is back in VIEW and the list holds the new row.
			sHtml = Post("ZZEventArgs=ADDNEW&ZZEventStatus=VIEW&ZZVIEW_STATUS_CODE=ADDNEW&Txt_PNTPCDM_PN_TP_CODE=N1&Txt_PNTPCDM_PN_TP_NAME01=Nut");
			Assert.Equal("N1", Code(sHtml));
			Assert.Equal("VIEW", TestDb.Value(sHtml, "ZZEventStatus"));
			Assert.Contains("<td>N1</td><td>Nut</td>", sHtml);

			sHtml = Post("ZZEventArgs=ADDNEW&ZZEventStatus=VIEW&ZZVIEW_STATUS_CODE=ADDNEW&Txt_PNTPCDM_PN_TP_CODE=N2&Txt_PNTPCDM_PN_TP_NAME01=");
			// The exception line shows the field name, then its code. The page stays in ADDNEW,
			// and the count of 4 (three seeded rows plus N1) shows that N2 was not stored.
			Assert.Contains("PN_TP_NAME01 DataMiss", sHtml);
			Assert.Equal("ADDNEW", TestDb.Value(sHtml, "ZZEventStatus"));
			Assert.Equal(4L, TestDb.Scalar("SELECT COUNT(*) FROM PNTPCDM"));
		}

		[Fact]
		public void UpdateChangesTheNameAndDeleteShowsTheNextRecord()
		{
			string sHtml = Post("ZZEventArgs=UPDATE&ZZEventStatus=VIEW&ZZVIEW_STATUS_CODE=UPDATE&Txt_PNTPCDM_PN_TP_CODE=B&Txt_PNTPCDM_PN_TP_NAME01=Bravo");
			Assert.Equal("Bravo", TestDb.Value(sHtml, "Txt_PNTPCDM_PN_TP_NAME01"));
			Assert.Equal("Bravo", TestDb.Scalar("SELECT PN_TP_NAME01 FROM PNTPCDM WHERE PN_TP_CODE = 'B'"));

			// After deleting B the page moves on to C, and the list drops to two rows.
			sHtml = Post("ZZEventArgs=DELETE&ZZEventStatus=VIEW&Txt_PNTPCDM_PN_TP_CODE=B&Txt_PNTPCDM_PN_TP_NAME01=Bravo");
			Assert.Equal("C", Code(sHtml));
			Assert.Equal(2, ListRows(sHtml).Count);
			Assert.Equal(0L, TestDb.Scalar("SELECT COUNT(*) FROM PNTPCDM WHERE PN_TP_CODE = 'B'"));
		}

		[Fact]
		public void Lookup_ShowsTheFirstMatchAndFiltersTheListAndActiveTabRestoresIt()
		{
			System.Web.SessionState.HttpSessionStateContainer objSession = TestDb.NewSession();

			// "amm" in any column matches only Gamma, so both the record and the list narrow to C.
			string sHtml = Post("ZZEventArgs=RETRIEVE:LOOKUP&ZZEventStatus=VIEW&Txt_Quick_Field=ZZLOOKUP_ANY_COLUMN&Txt_Quick_Data=amm&Txt_PNTPCDM_PN_TP_CODE=A", objSession);
			Assert.Equal("C", Code(sHtml));
			Assert.Single(ListRows(sHtml));

			// Same session: ACTIVETAB brings back the saved lookup text and filter even though the
			// posted text is empty.
			sHtml = Post("ZZEventArgs=RETRIEVE:ACTIVETAB&ZZEventStatus=VIEW&Txt_Quick_Data=", objSession);
			Assert.Equal("C", Code(sHtml));
			Assert.Equal("amm", TestDb.Value(sHtml, "Txt_Quick_Data"));
			Assert.Single(ListRows(sHtml));

			// With no column chosen, ACTIVETAB restores the text as the text, not as the column.
			Assert.Equal("B", Code(Post("ZZEventArgs=RETRIEVE:LOOKUP&ZZEventStatus=VIEW&Txt_Quick_Data=B&Txt_PNTPCDM_PN_TP_CODE=A", objSession)));
			sHtml = Post("ZZEventArgs=RETRIEVE:ACTIVETAB&ZZEventStatus=VIEW", objSession);
			Assert.Equal("B", Code(sHtml));
			Assert.Equal("ZZLOOKUP_ANY_COLUMN", TestDb.Value(sHtml, "Txt_Quick_Field"));
		}

		[Fact]
		public void TheListShowsFifteenRowsAPageWithTheNextAndPreviousPage()
		{
			// 14 more rows make 17. Page 1 shows 15 rows and a next button; page 2 shows the
			// remaining 2 and only a previous button.
			for (int i = 10; i < 24; i++)
			{
				TestDb.AddRow("D" + i, "Delta " + i);
			}

			string sHtml = TestDb.Page("ZZLiveBlock=DEMO");
			Assert.Equal(15, ListRows(sHtml).Count);
			Assert.Contains("Page &gt;", sHtml);
			Assert.DoesNotContain("&lt; Page", sHtml);

			// The list's page field is Wxf_PAGE. Changing the page leaves the current record at A.
			sHtml = Post("ZZEventArgs=&ZZEventStatus=VIEW&Txt_PNTPCDM_PN_TP_CODE=A&Wxf_PAGE=2");
			Assert.Equal("A", Code(sHtml));
			Assert.Equal(2, ListRows(sHtml).Count);
			Assert.Contains("&lt; Page", sHtml);
			Assert.DoesNotContain("Page &gt;", sHtml);
		}

		[Fact]
		public void Pickup_ShowsTheRowOfTheListThatWasPicked()
		{
			// The third row of the opening list, which is C in code order.
			Match objRow = ListRows(TestDb.Page("ZZLiveBlock=DEMO"))[2];

			// The token travels in the query string, so it is URL-encoded.
			string sHtml = Post("ZZEventArgs=RETRIEVE:PICKUP&ZZEventStatus=VIEW&Txt_PNTPCDM_PN_TP_CODE=A&ZZEventOpts=" + HttpUtility.UrlEncode(objRow.Groups[1].Value));

			Assert.Equal(objRow.Groups[2].Value, Code(sHtml));
			Assert.Equal("C", Code(sHtml));
		}

		[Fact]
		public void Rights_AnUnknownLiveBlockIsRefusedAndAuditCaptionsNeedTheSecurityCodeRight()
		{
			// An unknown live block gets the access refusal in the exception list.
			Assert.Contains("UID02213A NotAccessRight", TestDb.Page("ZZLiveBlock=NOBODY"));
			Assert.Contains("Added by", TestDb.Page("ZZLiveBlock=DEMO"));

			// Without the SECURITY_CODE right the audit captions are left out, but the record is
			// still shown.
			TestDb.Exec("DELETE FROM ZZDOCSRIGHT WHERE RIGHT_CODE = 'SECURITY_CODE'");
			string sHtml = TestDb.Page("ZZLiveBlock=DEMO");
			Assert.Equal("A", Code(sHtml));
			Assert.DoesNotContain("Added by", sHtml);
		}

		[Fact]
		public void AUserDefinedFieldOfTypeLIsDrawnAsACheckbox()
		{
			// A ZZCDF row of type L for this screen adds a field named Txt_CDF_X1, drawn as a
			// checkbox.
			TestDb.Exec("INSERT INTO ZZCDF (UID_CODE, CDF_CODE, CDF_TP_CODE, CDF_NAME01, STATUS_CODE, ORDINAL) VALUES ('UID02213A', 'X1', 'L', 'Fragile', 'ADDNEW,UPDATE', 103500)");

			Assert.Matches("<th>Fragile</th><td><input type=\"checkbox\" name=\"Txt_CDF_X1\"", TestDb.Page("ZZLiveBlock=DEMO"));
		}
	}
}

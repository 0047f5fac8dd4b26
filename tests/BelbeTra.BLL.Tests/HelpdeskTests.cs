using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using BelbeTra.BLL.Business;
using BelbeTra.DAL;
using BelbeTra.Entity;
using BelbeTraSystem.Data;
using Xunit;

namespace BelbeTra.BLL.Tests
{
    /// <summary>
    /// The help desk: cases with their status, priority, handling records, moves and history,
    /// categories, related assets and computers, lookups; third-party providers and their contacts.
    /// </summary>
    public class HelpdeskTests
    {
        // Seeded statuses and priorities (db/schema.sql).
        private static readonly Guid Close = Guid.Parse("080DD53B-9F0A-4D19-BBBA-28A8426D1AED");
        private const string Open = "5b0c7f0e-3c1d-4b7a-9a3e-2f6d1c8e0a01", Pending = "5b0c7f0e-3c1d-4b7a-9a3e-2f6d1c8e0a02", High = "6c1d8a1f-4d2e-4c8b-8b4f-3a7e2d9f1b01";

        private static T InTrans<T>(Func<Trans, T> work)
        {
            using (Trans tran = new Trans())
            {
                T result = work(tran);
                tran.Commit();
                return result;
            }
        }

        private static string[] Column(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => r[column].ToString()).ToArray();
        }

        private static List<Dictionary<string, object>> Read(DbDataReader reader)
        {
            var rows = new List<Dictionary<string, object>>();
            using (reader)
            {
                while (reader.Read())
                {
                    rows.Add(Enumerable.Range(0, reader.FieldCount).ToDictionary(reader.GetName, reader.GetValue));
                }
            }
            return rows;
        }

        [Fact]
        public void Case_is_opened_handled_closed_moved_to_history_and_deleted()
        {
            Helpdesk hd = Helpdesk.create();
            var lng = new BelbeTraLibrary.Languages();
            var sgo = new security_group_organizationService();
            string org = Db.Org("HD org"), eng = Db.User("engineer", org), req = Db.User("requester", org), category = Db.NewKey();
            Assert.False(hd.AddCategory(new hd_category_type { hd_category_type_key = category, ct_name = "Printers", ct_parentname = "Hardware", ct_isdelete = "1" }).Error);

            Guid key = Guid.NewGuid();
            var title = new hd_ticket_title
            {
                hd_ticket_title_key = key, hd_category_type_key = category, tt_title = "Paper jam", hd_ticket_status_key = Guid.Parse(Open), hd_priority_type_key = High,
                tt_req_users_key = req, tt_eng_users_key = eng, tt_create_users_key = req, tt_createdatetime = DateTime.Now, tt_duedatetime = DateTime.Today.AddDays(1),
            };
            var assets = new List<hd_related_assets> { new hd_related_assets { asset_key = Db.NewKey(), asset_name = "Printer 1", asset_id = "P-1" } };
            var added = InTrans(t => hd.AddCaseTitleWithResult(title, assets, t));
            Assert.False(added.Error, added.Value);
            Assert.StartsWith(DateTime.Today.ToString("yyyyMMdd"), title.tt_no);
            Assert.Equal((long.Parse(title.tt_no) + 1).ToString(), hd.QueryCaseNo());
            Assert.Equal(new[] { "P-1" }, Column(hd.QueryRelAssets(Guid.Empty, key), "asset_id"));

            hd_ticket_title live = hd.QueryCaseTitle(1, long.MaxValue, req, sgo, lng).Single(t => t.hd_ticket_title_key == key);
            Assert.Equal(new[] { "Hardware\\Printers", "OPEN", "HIGH", "requester", "HD org", "engineer" },
                new[] { live.ct_name, live.ts_name, live.pt_name, live.tt_req_users_disaplay_name, live.tt_req_users_org_name, live.tt_eng_users_disaplay_name });
            DateTime from = DateTime.Now.AddHours(-1), to = DateTime.Now.AddHours(1);
            Assert.Contains(Read(hd.QueryCaseTitle(req, from, to)), r => r["tt_no"].ToString() == title.tt_no);
            Assert.Equal(new[] { title.tt_no }, Read(hd.QueryCaseTitle_MYCASE(eng, from, to)).Select(r => r["tt_no"].ToString()));
            var mine = new List<hd_ticket_title>();
            hd.FilterData(eng.Substring(0, 8).ToUpperInvariant(), new List<hd_ticket_title> { live, new hd_ticket_title { tt_eng_users_key = req } }, ref mine, true);
            Assert.Equal(new[] { key }, mine.Select(t => t.hd_ticket_title_key));

            // A closing record closes the case, which then moves to the history table.
            var detail = new hd_ticket_detail
            {
                hd_ticket_detail_key = Guid.NewGuid(), tt_key = key, td_eng_users_key = eng, td_bdatetime = DateTime.Now.AddMinutes(-30), td_edatetime = DateTime.Now,
                hd_ticket_status_key = Close, td_handle_record = "Cleared", td_handlecost = 5,
            };
            Assert.Equal(1, InTrans(t => hd.AddCaseDetail(detail, t)));
            detail.td_handle_record = "Cleared the jam";
            Assert.Equal(1, InTrans(t => hd.EditCaseDetail(detail, t)));
            Assert.Equal("engineer", Read(hd.QueryCaseRecords(title, eng, lng)).Single()["td_eng_users_disaplay_name"]);
            Assert.Equal("Cleared the jam", hd.QueryCaseRecords(1, 10, eng, sgo, lng, key.ToString()).Single().td_handle_record);
            Assert.Equal(1, InTrans(t => hd.UpdateCaseTitleStatus("HELPDESK_NAVBI_MYCASE", title, t)));
            Assert.Equal(Close, title.hd_ticket_status_key);
            Assert.Equal(2, InTrans(t => hd.CaseMove("HELPDESK_NAVBI_MYCASE", Close, title, t)));
            using (Trans tran = new Trans())
            {
                // Already in history and closed: nothing moves, and the transaction is committed.
                Assert.Equal(-1, hd.CaseMove("HELPDESK_NAVBI_CLOSECASE", Close, title, tran));
            }

            Assert.DoesNotContain(hd.QueryCaseTitle(1, long.MaxValue, req, sgo, lng), t => t.hd_ticket_title_key == key);
            Assert.Equal("CLOSE", hd.QueryCaseTitleHis(1, long.MaxValue, eng, sgo, lng).Single(t => t.hd_ticket_title_key == key).ts_name);
            Assert.Contains(Read(hd.QueryCaseTitleHis(eng, from, to)), r => r["hd_ticket_title_key"].ToString() == key.ToString());
            Assert.Equal(new[] { "Closed" }, Column(hd.QueryCaseTitle(key.ToString(), null, null, null, "1"), "casestatus"));
            Assert.Equal(new[] { "Closed" }, Column(hd.QueryCaseTitle(key.ToString(), null, null, null, "2"), "casestatus"));
            var history = new List<hd_ticket_title>();
            hd.FilterDataHis("", new List<hd_ticket_title_history> { new hd_ticket_title_history { hd_ticket_title_history_key = key, tt_no = title.tt_no } }, ref history, true);
            Assert.Equal(key, history.Single().hd_ticket_title_key);

            title.tt_title = "Paper jam (fixed)";
            Assert.Equal(1, InTrans(t => hd.EditCaseTitle("HELPDESK_NAVBI_CLOSECASE", title, assets, t)));
            Assert.Equal(new[] { "Paper jam (fixed)" }, Column(hd.QueryCaseTitle(key.ToString(), null, null, null, "1"), "tt_title"));
            Assert.Equal(1, InTrans(t => hd.DelCaseTitle("HELPDESK_NAVBI_CLOSECASE", "'" + key + "'", t)));
            Assert.DoesNotContain(hd.QueryCaseTitleHis(1, long.MaxValue, eng, sgo, lng), t => t.hd_ticket_title_key == key);
        }

        [Fact]
        public void Case_written_field_by_field_shows_its_asset_status_and_records()
        {
            Helpdesk hd = Helpdesk.create();
            string user = Db.User("caller", Db.Org("HD field org")), category = Db.NewKey(), key = Db.NewKey(), asset = Db.NewKey(), type = Db.NewKey();
            Assert.Equal(1, hd.AddCategory(category, "Network", null));
            Db.Insert("product_type", ("product_type_key", type), ("product_type_name", "Switch"), ("isdelete", 0), ("risk_assessment", "High"));
            Db.Insert("assets", ("asset_key", asset), ("asset_id", "SW-1"), ("equipment_name", "Core switch"), ("equipment_type_key", type));
            Assert.Equal(new[] { "Switch" }, Column(hd.QueryAssets(asset), "product_type_name"));

            string no = hd.QueryCaseNo();
            DateTime due = DateTime.Today.AddDays(2), created = DateTime.Today;
            Assert.Equal(1, InTrans(t => hd.AddCaseTitle(key, category, no, "Link down", "Port 3", "", "", Open, High, due, new List<string> { asset }, user, "555", "c@x", user, null, user, null, t)));
            DataRow row = hd.QueryCaseTitle(key, user, category, asset, "0").Rows.Cast<DataRow>().Single();
            Assert.Equal(new[] { no, "Open", "High", "6", "Network", "Core switch", "caller", "caller" },
                new[] { "tt_no", "casestatus", "casepriority", "PriorityIndex", "fullCategoryName", "equipment_name", "requsername", "caseengname" }.Select(c => row[c].ToString()));

            Assert.Equal(1, InTrans(t => hd.EditCaseTitle(key, category, no, "Link flapping", "Port 3", "", "", Pending, High, due, row["hd_related_assets_key"].ToString(), new List<string> { asset }, user, "555", "c@x", user, null, user, created, t)));
            row = hd.QueryCaseTitle(key, null, null, asset, "0").Rows.Cast<DataRow>().Single();
            Assert.Equal(new[] { "Link flapping", "Pending" }, new[] { row["tt_title"].ToString(), row["casestatus"].ToString() });

            string detail = Db.NewKey();
            Assert.Equal(1, InTrans(t => hd.AddCaseDetail(detail, key, user, created, created.AddHours(1), Close.ToString(), 3, "Cable", "Y", "N", "", t)));
            Assert.Equal(1, InTrans(t => hd.EditCaseDetail(detail, key, user, created, created.AddHours(2), Close.ToString(), 4, "Cable replaced", "Y", "N", "", t)));
            DataRow record = hd.QueryCaseDetail(key).Rows.Cast<DataRow>().Single();
            Assert.Equal(new[] { "Cable replaced", "Closed", "caller", created.ToString("yyyyMMdd") + "020000" }, new[] { "td_handle_record", "casestatus", "disaplay_name", "td_edate" }.Select(c => record[c].ToString()));
            Assert.Equal(1, InTrans(t => hd.DelCaseDetail(key, null, t)));
            Assert.Empty(hd.QueryCaseDetail(key).Rows);
            Assert.Equal(1, InTrans(t => hd.DelCaseTitle("HELPDESK_NAVBI_MYCASE", key, t)));
            Assert.Empty(hd.QueryCaseTitle(key, null, null, null, "0").Rows);
        }

        [Fact]
        public void Category_tree_is_renamed_through_its_children_and_deleted()
        {
            Helpdesk hd = Helpdesk.create();
            string parent = Db.NewKey(), child = Db.NewKey(), grandchild = Db.NewKey();
            Assert.Equal(1, hd.AddCategory(parent, "Software", null));
            Assert.False(hd.AddCategory(new hd_category_type { hd_category_type_key = child, ct_name = "Office", ct_parentkey = parent, ct_parentname = "Software", ct_isdelete = "1" }).Error);
            Assert.False(hd.AddCategory(new hd_category_type { hd_category_type_key = grandchild, ct_name = "Excel", ct_parentkey = child, ct_parentname = "Software\\Office", ct_isdelete = "1" }).Error);
            Assert.Equal(new[] { child, grandchild }, hd.getCategorySubKey(parent));
            Assert.Equal(new[] { "Software\\Office" }, Column(hd.QueryCategory(null, parent), "fullCategoryName"));

            Assert.False(hd.EditCategory(new hd_category_type { hd_category_type_key = parent, ct_name = "Apps", ct_order = "1", ct_isdelete = "1" }, "Software").Error);
            Assert.Equal(new[] { "Apps\\Office\\Excel" }, Column(hd.QueryCategory(grandchild, null), "fullCategoryName"));
            Assert.Equal(1, hd.EditCategory("Applications", "Desktop apps", "2", null, parent));
            Assert.Equal(new[] { "Applications|Desktop apps|2" }, hd.QueryCategory(parent, null).Rows.Cast<DataRow>().Select(r => r["ct_name"] + "|" + r["ct_desc"] + "|" + r["ct_order"]));

            using (Trans tran = new Trans())
            {
                Assert.Equal(1, hd.DelCategory(child, tran).iValue);
                tran.Commit();
            }
            Assert.Empty(hd.QueryCategory(child, null).Rows);
            var keys = Read(hd.QueryCategory("administrator_user_key")).Select(r => r["hd_category_type_key"].ToString()).ToList();
            Assert.Contains(parent, keys);
            Assert.DoesNotContain(child, keys);
        }

        [Fact]
        public void Lookups_name_statuses_priorities_users_in_the_users_language()
        {
            Helpdesk hd = Helpdesk.create();
            Assert.Equal(new[] { "High", "Normal", "Low" }, Column(hd.QueryCasePriority(), "casepriority"));
            Assert.Equal(new[] { "Open", "Pending", "Postponed", "Closed" }, Column(hd.QueryCaseStatus(), "casestatus"));
            Assert.Equal(new[] { "Postponed" }, Column(hd.QueryStatus("POSTPONED"), "ts_desc"));

            string name = "Helper " + Db.NewKey().Substring(0, 6), user = Db.User(name, Db.Org("HD users"));
            DataRow row = hd.QueryUsers().Rows.Cast<DataRow>().Single(r => r["users_key"].ToString() == user);
            Assert.Equal("HD users\\" + name + " [E-" + name + "]", row["searchcolumn"]);

            string link = hd.EncodeHelpdeskParameter("case=1", "unused");
            Assert.Equal("case=1", BelbeTraSystem.Security.Cryptography.VCtomDecrypt(link, "<ENCRYPTION_KEY>", false));
        }

        [Fact]
        public void Computer_is_linked_to_a_case_and_links_of_gone_cases_are_dropped()
        {
            string computer = Db.Computer("cpu", "os", "sp", 0), key = Db.NewKey(), gone = Db.NewKey();
            Db.Insert("hd_ticket_title", ("hd_ticket_title_key", key), ("tt_isdelete", "1"));
            Db.Insert("hd_ticket_relinfo", ("hd_ticket_relinfo_key", Db.NewKey()), ("hd_ticket_title_key", gone));
            var linked = InTrans(t => Helpdesk.create().EditRelatedBelbeTra(key, computer, t));
            Assert.False(linked.Error, linked.Value);
            string name = SQL.getDAL().GetRecord(string.Format("select computername from belbetra where computer_guid='{0}'", computer)).Single();
            Assert.Equal(new[] { name }, SQL.getDAL().GetRecord(string.Format("select computer_name from hd_ticket_relinfo where hd_ticket_title_key='{0}'", key)));
            Assert.Empty(SQL.getDAL().GetRecord(string.Format("select computer_name from hd_ticket_relinfo where hd_ticket_title_key='{0}'", gone)));
        }

        [Fact]
        public void Provider_is_added_checked_for_duplicates_updated_and_deleted()
        {
            var service = new helpdesk_3rd_party_providerService();
            string key = Db.NewKey(), name = "Vendor " + key.Substring(0, 6);
            var provider = new helpdesk_3rd_party_provider { H3pvKey = key, H3pvId = "V" + key.Substring(0, 6), H3pvName = name, H3pvTel = "02-1", IsDelete = "0" };
            Assert.Equal(1, InTrans(t => service.Insert(provider, t)));
            Assert.Equal(1, service.GetCount("", "", name));
            Assert.Equal(0, service.GetCount(key, provider.H3pvId, name));

            provider.H3pvTel = "02-2";
            Assert.Equal(1, InTrans(t => service.Update(provider, t)));
            Assert.Equal(new[] { "02-2" }, Column(service.Gethelpdesk_3rd_party_provider(key), "h3pv_tel"));
            Assert.Contains(key, Column(service.Gethelpdesk_3rd_party_providers(), "h3pv_key"));

            Assert.Equal(1, InTrans(t => service.Delete(new List<object> { key }, t)));
            Assert.Empty(service.Gethelpdesk_3rd_party_provider(key).Rows);
            Assert.Equal(0, InTrans(t => service.Update(provider, t)));
        }

        [Fact]
        public void Contacts_are_saved_under_their_provider_flagged_and_removed()
        {
            var service = new h3pv_contactService();
            string provider = Db.NewKey(), first = Db.NewKey();
            var contacts = new List<h3pv_contact>
            {
                new h3pv_contact { H3pvContactKey = first, H3pvContactName = "Ann", H3pvContactEmail = "ann@x", IsDelete = "0" },
                new h3pv_contact { H3pvContactKey = Db.NewKey(), H3pvContactName = "Bob", IsDelete = "0" },
            };
            Assert.Equal(2, InTrans(t => service.Insert(contacts, provider, t)));
            Assert.Equal(new[] { "Ann", "Bob" }, Column(service.GetH3pvContact(provider), "h3pv_contact_name").OrderBy(n => n));
            Assert.Equal(new[] { "ann@x" }, Column(service.GetH3pvContactByKey(first), "h3pv_contact_email"));

            Assert.Equal(2, InTrans(t => service.Delete(new List<object> { provider }, t)));
            Assert.Empty(service.GetH3pvContact(provider).Rows);
            Assert.Equal(1, InTrans(t => service.Insert(new List<h3pv_contact> { new h3pv_contact { H3pvContactKey = Db.NewKey(), H3pvContactName = "Cy", IsDelete = "0" } }, provider, t)));
            // Only the live contact is removed; the flagged ones stay.
            Assert.Equal(1, InTrans(t => service.DeleteH3pvContact(provider, t)));
            Assert.Equal(2, SQL.getDAL().GetRecord(string.Format("select h3pv_contact_key from h3pv_contact where h3pv_key='{0}'", provider)).Count);
        }

        [Fact]
        public void Statements_run_one_after_the_other_get_their_semicolon()
        {
            Assert.Equal("DELETE FROM t WHERE k = @k; INSERT INTO t (k) VALUES (@k); INSERT INTO t (k) VALUES ('a')",
                DataAccessLayer.TSqlToMySql("DELETE FROM t WHERE k = @k INSERT INTO t (k) VALUES (@k) INSERT INTO t (k) VALUES ('a')", true));
            Assert.Equal("insert into t (k) values ('a') on duplicate key update k = 'b'", DataAccessLayer.TSqlToMySql("insert into t (k) values ('a') on duplicate key update k = 'b'", true));
        }
    }
}

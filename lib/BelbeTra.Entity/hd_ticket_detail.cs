using System;

namespace BelbeTra.Entity
{
    public class hd_ticket_detail
    {
        public Guid hd_ticket_detail_key { get; set; }
        public Guid tt_key { get; set; }
        public string td_eng_users_key { get; set; }
        public string td_eng_users_disaplay_name { get; set; }
        public DateTime td_bdatetime { get; set; }
        public string td_bdate { get; set; }
        public DateTime? td_edatetime { get; set; }
        public string td_edate { get; set; }
        public string td_handletime { get; set; }
        public Guid hd_ticket_status_key { get; set; }
        public decimal? td_handlecost { get; set; }
        public string td_handle_record { get; set; }
        public string td_emailall { get; set; }
        public string td_emaileng { get; set; }
        public string td_emailexts { get; set; }
        public string td_isdelete { get; set; }
        public string td_emailreq { get; set; }
        public string td_emailext { get; set; }
    }

    /// <summary>
    /// The column names of hd_ticket_detail.
    /// </summary>
    public static class hd_ticket_detailField
    {
        public const string hd_ticket_detail_key = "hd_ticket_detail_key";
        public const string tt_key = "tt_key";
        public const string td_eng_users_key = "td_eng_users_key";
        public const string td_eng_users_disaplay_name = "td_eng_users_disaplay_name";
        public const string td_bdatetime = "td_bdatetime";
        public const string td_bdate = "td_bdate";
        public const string td_edatetime = "td_edatetime";
        public const string td_edate = "td_edate";
        public const string td_handletime = "td_handletime";
        public const string hd_ticket_status_key = "hd_ticket_status_key";
        public const string td_handlecost = "td_handlecost";
        public const string td_handle_record = "td_handle_record";
        public const string td_emailall = "td_emailall";
        public const string td_emaileng = "td_emaileng";
        public const string td_emailexts = "td_emailexts";
        public const string td_isdelete = "td_isdelete";
        public const string td_emailreq = "td_emailreq";
        public const string td_emailext = "td_emailext";
    }
}

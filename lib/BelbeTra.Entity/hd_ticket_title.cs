using System;

namespace BelbeTra.Entity
{
    public class hd_ticket_title
    {
    
        public Guid hd_ticket_title_key { get; set; }
        public Guid hd_ticket_status_key { get; set; }
        public string tt_no { get; set; }
        public string tt_isdelete { get; set; }
        public string tt_req_users_key { get; set; }
        public string tt_req_users_org_name { get; set; }
        public string tt_req_users_disaplay_name { get; set; }
        public string telephone { get; set; }
        public string email { get; set; }
        public string tt_eng_users_key { get; set; }
        public string tt_eng_users_disaplay_name { get; set; }
        public DateTime tt_createdatetime { get; set; }
        public string tt_createdate { get; set; }
        public string tt_create_users_key { get; set; }
        public string tt_create_users_disaplay_name { get; set; }
        public string hd_category_type_key { get; set; }
        public string ct_name { get; set; }
        public string ct_desc { get; set; }
        public string tt_title { get; set; }
        public string tt_content { get; set; }
        public string tt_remark { get; set; }
        public string tt_private { get; set; }
        public string ts_name { get; set; }
        public string hd_priority_type_key { get; set; }
        public string pt_name { get; set; }
        public string hd_related_assets_key { get; set; }
        public string tt_handletime { get; set; }
        public string tt_handlecost { get; set; }
        public DateTime? tt_duedatetime { get; set; }
        public string tt_duedate { get; set; }
        public string hd_attch_list_key { get; set; }
        public string tt_relate_hd_ticket_title_key { get; set; }
        public string tt_ticket_field01 { get; set; }
        public string tt_ticket_field02 { get; set; }
        public string tt_ticket_field03 { get; set; }
        public string tt_ticket_field04 { get; set; }
        public string tt_ticket_field05 { get; set; }
        public string tt_ticket_field06 { get; set; }
        public string tt_ticket_field07 { get; set; }
        public string tt_ticket_field08 { get; set; }
        public string tt_ticket_field09 { get; set; }
        public string tt_ticket_field10 { get; set; }
        public string tt_solution_list_key { get; set; }
        public string belbetra_serial { get; set; }
        public string tt_reqfrom { get; set; }
    }

    /// <summary>
    /// The column names of hd_ticket_title.
    /// </summary>
    public static class hd_ticket_titleField
    {
        public const string tt_no = "tt_no";
        public const string tt_req_users_key = "tt_req_users_key";
        public const string tt_req_users_org_name = "tt_req_users_org_name";
        public const string tt_req_users_disaplay_name = "tt_req_users_disaplay_name";
        public const string telephone = "telephone";
        public const string email = "email";
        public const string tt_eng_users_key = "tt_eng_users_key";
        public const string tt_eng_users_disaplay_name = "tt_eng_users_disaplay_name";
        public const string tt_createdatetime = "tt_createdatetime";
        public const string tt_createdate = "tt_createdate";
        public const string tt_create_users_key = "tt_create_users_key";
        public const string tt_create_users_disaplay_name = "tt_create_users_disaplay_name";
        public const string hd_category_type_key = "hd_category_type_key";
        public const string ct_name = "ct_name";
        public const string ct_desc = "ct_desc";
        public const string tt_title = "tt_title";
        public const string tt_content = "tt_content";
        public const string tt_remark = "tt_remark";
        public const string tt_private = "tt_private";
        public const string hd_ticket_status_key = "hd_ticket_status_key";
        public const string ts_name = "ts_name";
        public const string hd_priority_type_key = "hd_priority_type_key";
        public const string pt_name = "pt_name";
        public const string hd_related_assets_key = "hd_related_assets_key";
        public const string tt_handletime = "tt_handletime";
        public const string tt_handlecost = "tt_handlecost";
        public const string tt_duedatetime = "tt_duedatetime";
        public const string tt_duedate = "tt_duedate";
        public const string hd_attch_list_key = "hd_attch_list_key";
        public const string tt_relate_hd_ticket_title_key = "tt_relate_hd_ticket_title_key";
        public const string tt_ticket_field01 = "tt_ticket_field01";
        public const string tt_ticket_field02 = "tt_ticket_field02";
        public const string tt_ticket_field03 = "tt_ticket_field03";
        public const string tt_ticket_field04 = "tt_ticket_field04";
        public const string tt_ticket_field05 = "tt_ticket_field05";
        public const string tt_ticket_field06 = "tt_ticket_field06";
        public const string tt_ticket_field07 = "tt_ticket_field07";
        public const string tt_ticket_field08 = "tt_ticket_field08";
        public const string tt_ticket_field09 = "tt_ticket_field09";
        public const string tt_ticket_field10 = "tt_ticket_field10";
        public const string tt_solution_list_key = "tt_solution_list_key";
        public const string belbetra_serial = "belbetra_serial";
        public const string tt_reqfrom = "tt_reqfrom";
        public const string tt_isdelete = "tt_isdelete";
    }
}

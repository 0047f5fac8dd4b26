using System;

namespace BelbeTra.Entity
{
    public class hd_ticket_title_history
    {
        public Guid hd_ticket_title_history_key { get; set; }
        public string hd_category_type_key { get; set; }
        public string ct_name { get; set; }
        public string tt_no { get; set; }
        public string tt_title { get; set; }
        public string tt_content { get; set; }
        public string tt_remark { get; set; }
        public string tt_private { get; set; }
        public Guid hd_ticket_status_key { get; set; }
        public string ts_name { get; set; }
        public string hd_priority_type_key { get; set; }
        public string pt_name { get; set; }
        public DateTime? tt_duedatetime { get; set; }
        public string tt_duedate { get; set; }
        public string hd_related_assets_key { get; set; }
        public string tt_req_users_key { get; set; }
        public string tt_req_users_disaplay_name { get; set; }
        public string tt_req_users_org_name { get; set; }
        public string hd_attch_list_key { get; set; }
        public string tt_handletime { get; set; }
        public string tt_handlecost { get; set; }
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
        public DateTime tt_createdatetime { get; set; }
        public string tt_createdate { get; set; }
        public string tt_create_users_key { get; set; }
        public string tt_create_users_disaplay_name { get; set; }
        public string tt_isdelete { get; set; }
        public string tt_eng_users_key { get; set; }
        public string tt_eng_users_disaplay_name { get; set; }
        public string telephone { get; set; }
        public string belbetra_serial { get; set; }
        public string email { get; set; }
    }
}

/*
 * Holds the table and column names of the help desk database as string fields, grouped into one
 * static class per table: ticket titles, their history rows, ticket details, categories,
 * priorities and statuses. The small ON and OFF classes hold the flag values "1" and "0". There is
 * no logic here; every member is a static string field rather than a const, so any code may
 * reassign it, and every later reader in the process then sees the new name. Where two classes
 * name the same column, their strings match exactly, which is what lets code refer to a joined
 * column through either class.
 */
using System;
using System.Data.SqlClient;
using BelbeTra.BLL;
using BelbeTra.DAL;
using BelbeTra.Entity;

namespace BelbeTra.BLL.Business
{
    /// <summary>
    /// CategoryKey, CaseStatusKey and PriorityKey hold the same strings as the key fields of
    /// HelpDeskCategoryField, HelpDeskTicketStatusField and HelpDeskTicketPriorityField, so a join
    /// can name its column through either class.
    /// </summary>
    public static class HelpDeskTitleField
    {
        //Case Basic Setting
        public static String  TableName = "hd_ticket_title";
        public static String CaseTitleKey = "hd_ticket_title_key";
        public static String CategoryKey = "hd_category_type_key";
        public static String CaseNo = "tt_no";
        public static String CaseTitle = "tt_title";
        public static string CaseContent = "tt_content";
        public static string ReMark = "tt_remark";
        public static String Private = "tt_private";
        public static String CaseStatusKey = "hd_ticket_status_key";
        public static String PriorityKey = "hd_priority_type_key";
        /// <summary>
        /// DueDateTime and DueDate name two separate columns, as CreateDateTime and CreateDate do
        /// below, so each must be listed on its own when both are read or written.
        /// </summary>
        public static String DueDateTime = "tt_duedatetime";
        public static String DueDate = "tt_duedate";
        
        public static String RelatedAssestsKey = "hd_related_assets_key";
        public static String ReqUserKey = "tt_req_users_key";
        /// <summary>
        /// ReqUserTel and ReqUserEMail lack the tt_ prefix used by the other columns of this table.
        /// They also have no counterpart in HelpDeskTitleHistoryField.
        /// </summary>
        public static String ReqUserTel = "telephone";
        public static String ReqUserEMail = "email";
        public static String EngUserKey = "tt_eng_users_key";
        public static String AttListKey = "hd_attch_list_key";
        public static String HandleTime = "tt_handletime";
        public static String HandleCost = "tt_handlecost";
        public static String RCaseTitleKey = "tt_relate_hd_ticket_title_key";
        
        //User Defined Field
        public static String Field01 = "tt_ticket_field01";
        public static String Field02 = "tt_ticket_field02";
        public static String Field03 = "tt_ticket_field03";
        public static String Field04 = "tt_ticket_field04";
        public static String Field05 = "tt_ticket_field05";
        public static String Field06 = "tt_ticket_field06";
        public static String Field07 = "tt_ticket_field07";
        public static String Field08 = "tt_ticket_field08";
        public static String Field09 = "tt_ticket_field09";
        public static String Field10 = "tt_ticket_field10";
        public static String SolListKey = "tt_solution_list_key";
        public static String CreateDateTime = "tt_createdatetime";
        public static String CreateDate = "tt_createdate";
        public static String CreateUserKey = "tt_create_users_key";
        public static String IsDelete = "tt_isdelete";
    }

    /// <summary>
    /// Repeats HelpDeskTitleField with identical strings for every shared field, except TableName
    /// and CaseTitleKey, which here is "hd_ticket_title_history_key". There is no field for the
    /// title key "hd_ticket_title_key", and ReqUserTel and ReqUserEMail are absent.
    /// </summary>
    public static class HelpDeskTitleHistoryField
    {
        //Case Basic Setting
        public static String TableName = "hd_ticket_title_history";
        public static String CaseTitleKey = "hd_ticket_title_history_key";
        public static String CategoryKey = "hd_category_type_key";
        public static String CaseNo = "tt_no";
        public static String CaseTitle = "tt_title";
        public static string CaseContent = "tt_content";
        public static string ReMark = "tt_remark";
        public static String Private = "tt_private";
        public static String CaseStatusKey = "hd_ticket_status_key";
        public static String PriorityKey = "hd_priority_type_key";
        public static String DueDateTime = "tt_duedatetime";
        public static String DueDate = "tt_duedate";
        
        public static String RelatedAssestsKey = "hd_related_assets_key";
        public static String ReqUserKey = "tt_req_users_key";
        public static String EngUserKey = "tt_eng_users_key";
        public static String AttListKey = "hd_attch_list_key";
        public static String HandleTime = "tt_handletime";
        public static String HandleCost = "tt_handlecost";
        public static String RCaseTitleKey = "tt_relate_hd_ticket_title_key";
        
        //User Defined Field
        public static String Field01 = "tt_ticket_field01";
        public static String Field02 = "tt_ticket_field02";
        public static String Field03 = "tt_ticket_field03";
        public static String Field04 = "tt_ticket_field04";
        public static String Field05 = "tt_ticket_field05";
        public static String Field06 = "tt_ticket_field06";
        public static String Field07 = "tt_ticket_field07";
        public static String Field08 = "tt_ticket_field08";
        public static String Field09 = "tt_ticket_field09";
        public static String Field10 = "tt_ticket_field10";
        public static String SolListKey = "tt_solution_list_key";
        public static String CreateDateTime = "tt_createdatetime";
        public static String CreateDate = "tt_createdate";
        public static String CreateUserKey = "tt_create_users_key";
        public static String IsDelete = "tt_isdelete";
    }

    /// <summary>
    /// TicketPriorityKey equals HelpDeskTitleField.PriorityKey, so the title's PriorityKey column
    /// and this table's key share one name.
    /// </summary>
    public static class HelpDeskTicketPriorityField
    {
        //Case Basic Setting
        public static String TableName = "hd_priority_type";
        public static String TicketPriorityKey = "hd_priority_type_key";
        public static String TicketPriorityName = "pt_name";
        public static string TicketPriorityDesc = "pt_desc";
        public static String Order = "pt_order";
        public static String IsDelete = "pt_isdelete";
    }

    /// <summary>
    /// Every ON/OFF class in this file holds the same pair of strings, "1" and "0". Because they
    /// are strings, a comparison must be against a string value; a boxed integer 1 compared with
    /// Equals will not match ON.
    /// </summary>
    public static class HelpDeskCategoryStatus
    {
        public static String ON = "1";
        public static string OFF = "0";
    }

    public static class HelpDeskDetailStatus
    {
        public static String ON = "1";
        public static string OFF = "0";
    }

    public static class HelpDeskCategoryField
    {
        //Case Basic Setting
        public static String TableName = "hd_category_type";
        public static String CategoryKey = "hd_category_type_key";
        public static String CategoryName = "ct_name";
        public static string CategoryDesc = "ct_desc";
        public static String Order = "ct_order";
        public static String ParentKey = "ct_parentkey";
        public static String ParentName = "ct_parentname";
        public static String IsDelete = "ct_isdelete";
    }

    /// <summary>
    /// CaseTitleKey here is "tt_key", which differs from HelpDeskTitleField.CaseTitleKey
    /// ("hd_ticket_title_key"). Code pairing the two tables therefore needs both fields, not one
    /// name reused on each side.
    /// </summary>
    public static class HelpDeskDetailField
    {
        //Case Basic Setting
        public static String TableName = "hd_ticket_detail";
        public static String CaseDetailKey = "hd_ticket_detail_key";
        public static String CaseTitleKey = "tt_key";
        public static String EngUserKey = "td_eng_users_key";
        /// <summary>
        /// Begin and end times come as date-time and date column pairs, matching the due and create
        /// columns of the title table.
        /// </summary>
        public static String BDateTime = "td_bdatetime";
        public static String BDate = "td_bdate";
        public static String EDateTime = "td_edatetime";
        public static String EDate = "td_edate";
        /// <summary>
        /// Uses the same string as HelpDeskTicketStatusField.TicketStatusKey and the CaseStatusKey
        /// of both title classes.
        /// </summary>
        public static String StatusKey = "hd_ticket_status_key";
        public static String Cost = "td_handlecost";
        public static String Record = "td_handle_record";
        public static String IsEMailAll = "td_emailall";
        public static String IsEMailEng = "td_emaileng";
        public static String MailExt = "td_emailext";
        public static String IsDelete = "td_isdelete";
    }

    /// <summary>
    /// Same layout as HelpDeskTicketPriorityField and HelpDeskCategoryField: table name, key, name,
    /// description, order and delete flag.
    /// </summary>
    public static class HelpDeskTicketStatusField
    {
        public static String TableName = "hd_ticket_status";
        public static String TicketStatusKey = "hd_ticket_status_key";
        public static String TicketStatusName = "ts_name";
        public static String TicketStatusDesc = "ts_desc";
        public static String Order = "ts_order";
        public static String IsDelete = "ts_isdelete";
    }

    public static class HelpDeskTicketStatusStatus
    {
        public static String ON = "1";
        public static string OFF = "0";
    }

    public static class HelpDeskTicketPriorityStatus
    {
        public static String ON = "1";
        public static string OFF = "0";
    }

    public static class HelpDeskTitleStatus
    {
        public static String ON = "1";
        public static string OFF = "0";
    }
}

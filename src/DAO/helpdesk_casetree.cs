/*
 * Holds one node of a tree list of case meetings, linked to its parent through ID and ParentID,
 * with title, date, responsible person and priority.
 */
using System;

namespace BelbeTra.BLL.DAO
{
    //案情会议TreeList
    public class helpdesk_casetree
    {
        public string ID { get; set; }

        public string ParentID { get; set; }

        //圖標
        //顯示的圖標類型
        //0:不顯示任何icon 
        //1:文件夾 
        //2:文件
        public int ImageIndex { get; set; }
        // 会议主题
        public string casetree_title { get; set; }

        // 会议日期 
        public DateTime casetree_datetime { get; set; }

        // 责任人
        public string casetree_displayname { get; set; }

        // 优先级
        public string casetree_priority { get; set; }

        public helpdesk_casetree()
        {
            // ID and ParentID both start as fresh GUIDs, so a new node refers to no existing
            // parent until ParentID is assigned; ImageIndex defaults to 1.
            ID = Guid.NewGuid().ToString();
            ParentID = Guid.NewGuid().ToString();
            casetree_title = string.Empty;
            casetree_datetime = DateTime.Now;
            casetree_displayname = string.Empty;
            casetree_priority = string.Empty;
            ImageIndex = 1;
        }
    }
}

using System.Data;
using System.Linq;
using System.Data.SqlClient;
namespace BelbeTra.BLL
{
    public class patch_log_detailService : BaseService
    {
        public patch_log_detailService()
            : base()
        { 
        }

        public DataTable GetPatchLogDetail(string patchLogKey)
        {

            // Returns one row per patch_log_detail row, with the patch_log and ip columns repeated
            // on each. The left joins keep the log row when no belbetra serial matches (ip is null)
            // or no detail rows exist (the patch columns are null, giving a single row).
            SqlCommand cmd = new SqlCommand("select " +
                                            "patch_log.patch_log_key, " +
                                            "patch_log.computer_guid, " +
                                            "patch_log.organization, " +
                                            "patch_log.user_name, " +
                                            "patch_log.computername, " +
                                            "patch_log.unpatch_qty, " +
                                            "patch_log.audit_date, " +
                                            "patch_log.audit_time, " +
                                            "belbetra.ip, " +
                                            "patch_log_detail.patch_name, " +
                                            "patch_log_detail.patch_title, " +
                                            "patch_log_detail.patch_information, "+       
                                            "patch_log_detail.patch_download_address "+
                                            "from patch_log "+
                                            "left join belbetra on patch_log.belbetra_serial = belbetra.serial "+
                                            "left join patch_log_detail on patch_log.patch_log_key = patch_log_detail.patch_log_key "+
                                            "where patch_log.patch_log_key=@patchLogKey ");

            // No matching key yields an empty table.
            cmd.Parameters.AddWithValue("@patchLogKey", patchLogKey);

            return conn.GetDataTable(cmd);
        }
    }
}

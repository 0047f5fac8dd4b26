/*
 * Reports warranty data: a daily statistics table, and assets whose warranty string falls in a
 * date range. The asset rows are joined with product type, custodian organization, linked
 * computers and a status name. Date ranges come as one string whose first eight characters are the
 * start and next eight the end.
 */
using BelbeTra.Common;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;

namespace BelbeTra.BLL
{
    public class statics_WarrantyServices : BaseService
    {
        public statics_WarrantyServices()
        {
        }

        public DataTable getWarrantyData(string dateRange)
        {
            DataTable dt = new DataTable();

            // For example, 1111222233334444 gives 11112222 and 33334444; shorter input leaves the
            // end, or both bounds, empty.
            string dtFrom = dateRange.Length > 7 ? dateRange.Substring(0, 8) : string.Empty;
            string dtTo = dateRange.Length > 15 ? dateRange.Substring(8, 8) : string.Empty;


            string sql = string.Format(@"SELECT *,case when len(audit_date)=8 then
substring(audit_date,5,2)
     +'/'+substring(audit_date,7,2) else audit_date end as faudit_date
FROM [statics_warranty]
  where
(audit_date between '{0}' and '{1}') order by audit_date", SqlLiteral.Escape(dtFrom), SqlLiteral.Escape(dtTo));

            return this.conn.GetDataTable(sql);
        }

        public DataTable getWarrantyDetailData(string dateRange)
        {
            // Each status item is a string array read as key then text, so key K and text T give
            // WHEN 'K' THEN N'T'. A status_key with no clause yields an empty status_name.
            var item = new AssetStatus().AssetStatusItems;
            StringBuilder sbField = new StringBuilder();
            foreach (string[] m in item)
            {
                sbField.AppendFormat(" WHEN '{0}' THEN N'{1}' ", SqlLiteral.Escape(m[0]), SqlLiteral.Escape(m[1]));
            }

            DataTable dt = new DataTable();

            string dtFrom = dateRange.Length > 7 ? dateRange.Substring(0, 8) : string.Empty;
            string dtTo = dateRange.Length > 15 ? dateRange.Substring(8, 8) : string.Empty;

            // org_name uses the custodian user's organization when custodian_userkey is set,
            // otherwise the custodian organization, otherwise an empty string. relatedComputer
            // comes from a left join that skips deleted devices, and attachedComputer comes from
            // computer_relation.
            string	sql = string.Format(@"SELECT a.asset_key, a.equipment_name,a.asset_id,a.purchase_order_no
,p.product_type_name
,case when len(a.warranty)=8 then
substring(a.warranty,1,4)+'/'+substring(a.warranty,5,2)
     +'/'+substring(a.warranty,7,2) else a.warranty end as fwarranty
,case when isnull(a.custodian_userkey,'')<>'' then
        (select org_name from v_rpt_orguser where users_key=a.custodian_userkey)
    else
        case when isnull(a.custodian_orgkey,'')<>'' then
            (select org_name from v_rpt_orguser where org_key=a.custodian_orgkey)
        else '' end
end as org_name
,case when isnull(a.custodian_userkey,'')<>'' then
        (select org_name from v_rpt_orguser where users_key=a.custodian_userkey)
    else
        ''
end as disaplay_name
,s.computername as relatedComputer
,a.memo
,(select computername from belbetra s1 inner join computer_relation c 
on s1.serial=c.belbetra_serial and c.asset_key=a.asset_key) as attachedComputer
,status_name = CASE a.status_key {2} ELSE '' END
,case when len(a.warranty)=8 then
substring(a.warranty,1,4)+'/'+substring(a.warranty,5,2)
     +'/'+substring(a.warranty,7,2) else a.warranty end as fwarranty
FROM [assets] a left outer join product_type p on a.equipment_type_key=p.product_type_key
left outer join belbetra s on a.belbetra_serial=s.serial and isnull(s.isdelete,0)=0
where (warranty between '{0}' and '{1}') 
order by warranty", SqlLiteral.Escape(dtFrom), SqlLiteral.Escape(dtTo)
, sbField.ToString());

            return this.conn.GetDataTable(sql);
        }
    }
}

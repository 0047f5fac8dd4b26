/*
 * Reads and writes rows of the assets table and related tables through the inherited conn object,
 * returning row counts, scalar counts, DataTables or Result objects. Single-record reads and
 * writes bind values as SQL parameters. Multi-key deletes and updates splice values into the SQL
 * text after SqlEscape or SqlEscapeList double their single quotes. Several write methods take a
 * Trans, so a caller can run an asset insert or update, the belbetra sync in AssetUpdateBelbeTra
 * and the detach in ReleasedAsset in one transaction. AddAssetUpdateSQL only builds
 * provider-specific SQL text for the caller to run.
 */
using BelbeTra.DAL;
using BelbeTra.Entity;
using BelbeTraLibrary.Commons;
using BelbeTraLibrary.ExtensionMethods;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace BelbeTra.BLL
{
    /// <summary>
    /// conn, used by every query, and BelbeTraEntitiesBILLContext, used by ReleaseTransaction, are
    /// not declared in this class and come from BaseService.
    /// </summary>
    public class assetsService : BaseService
    {
        public assetsService() : base() { }


        /// <summary>
        /// 刪除資料
        /// </summary>
        /// <param name="assetkey"></param>
        /// <returns></returns>
        public int Delete(string assetkey)
        {
            // assetkey is expected to hold several keys already joined with ',' such as a','b.
            // SqlEscapeList doubles quotes inside each key, and the outer quotes here close the
            // list, giving in ('a','b'). A single key gives in ('a'), and a null one formats as
            // empty, giving in ('').
            string sqlQuery = string.Format("delete from assets where asset_key in ('{0}')", SqlEscapeList(assetkey));

            // Runs without a transaction and returns whatever conn.ExecuteNonQuery reports.
            return conn.ExecuteNonQuery(sqlQuery);
        }

        /// <summary>
        /// 取得所有Assets
        /// </summary>
        /// <returns></returns>
        public DataTable GetAllAssetsForRptBDI009()
        {
            // e_name is the equipment name alone when asset_id is null or empty, and otherwise the
            // name with the id in spaced parentheses. For example, Printer with id 17 becomes
            // 'Printer( 17 )'. Rows are sorted on that display text.
            string strSql = @"select at.asset_key,case when ISNULL(at.asset_id,'')='' then at.equipment_name
      	else at.equipment_name+ '( ' + cast(at.asset_id as nvarchar) + ' )'  end e_name
	from assets at
	order by e_name
";

            SqlCommand mCommand = new SqlCommand(strSql);

            return conn.GetDataTable(mCommand);
        }


        /// <summary>
        /// 依序號取得Assets
        /// </summary>
        /// <returns></returns>
        public DataTable GetAssetByKey(string assetKey)
        {
            // LEFT OUTER JOINs keep an asset even when its user, product type or belbetra row is
            // missing, with those columns null. org_name and org_key come from the custodian
            // user's organization when custodian_userkey is set, and otherwise from
            // custodian_orgkey. price, depreciation_years, asset_residual and rental_costs read as
            // 0 when null. asset_key is converted to nvarchar so it can be compared with the
            // string parameter.
            SqlCommand mCommand = new SqlCommand(@"select asset_key,equipment_name,asset_id,equipment_type_key,assets.version,model_type,custodian_orgkey,
                        custodian_userkey,assets.ip_address,assets.location,belbetra_serial,memo,status_key,
                        status_change_date,status_change_notes,historical_assets_state_records, ISNULL(price,0) as price,
                        maintenance_companies_key, ISNULL(depreciation_years,0) depreciation_years,maintenance_number,
                        isnull(asset_residual,0) as asset_residual,maintenance_due_date,
                        date_insurance,insured,leasing_companies_key,acceptance_date,
                        rental_odd_numbers,date_storage, ISNULL(rental_costs,0) rental_costs,
                        warranty,lease_expiration_date,dealers,dealer_contact,assets.user_field1,assets.user_field2,
                        assets.user_field3,assets. user_field4,assets.user_field5,assets.user_field6,assets.user_field7,
                        assets.user_field8,assets.user_field9,assets.user_field10,purchase_order_no,
                        belbetra.computername, product_type.product_type_name, users.disaplay_name, 
                        case when isnull(assets.custodian_userkey,'')='' then
 (select fullname from vorg where org_key= assets.custodian_orgkey) 
else
 (select fullname from vorg where org_key= users.org_key) end
as org_name, 
                        case when isnull(assets.custodian_userkey,'')='' then
 assets.custodian_orgkey
else
 users.org_key end
as org_key,status_key,asset_photos,quantity,assets.currency from assets LEFT OUTER JOIN users
                        ON assets.custodian_userkey = users.users_key LEFT OUTER JOIN
                        product_type ON assets.equipment_type_key = product_type.product_type_key LEFT OUTER JOIN
                        belbetra ON assets.belbetra_serial = belbetra.serial where convert(nvarchar(255),asset_key) = @assetKey");
            mCommand.Parameters.AddWithValue("@assetKey", assetKey);
            return conn.GetDataTable(mCommand);
        }

        /// <summary>
        /// 新增資料
        /// </summary>
        /// <param name="mData"></param>
        /// <returns></returns>
        public int Insert(assets mData)
        {
            // Whitelist of assets property names to insert. A name here with no matching property
            // is skipped silently, and a property not listed is never written.
            string[] mFields = new string[] { "asset_key",
                            "belbetra_serial",
                            "equipment_name",
                            "asset_id",
                            "equipment_type_key",
                            "version",
                            "model_type",
                            "price",
                            "purchase_order_no",
                            "depreciation_years",
                            "asset_residual",
                            "acceptance_date",
                            "date_storage",
                            "warranty",
                            "dealers",
                            "dealer_contact",
                            "maintenance_companies_key",
                            "maintenance_number",
                            "maintenance_due_date",
                            "leasing_companies_key",
                            "rental_odd_numbers",
                            "rental_costs",
                            "lease_expiration_date",
                            "custodian_orgkey",
                            "custodian_userkey",
                            "status_key",
                            "status_change_date",
                            "status_change_notes",
                            "historical_assets_state_records",
                            "date_insurance",
                            "insured",
                            "ip_address",
                            "location",
                            "asset_photos",
                            "memo",
                            "user_field1",
                            "user_field2",
                            "user_field3",
                            "user_field4",
                            "user_field5",
                            "user_field6",
                            "user_field7",
                            "user_field8",
                            "user_field9",
                            "user_field10",
                            "last_updated_user_key",
                            "last_updated_date",
                            "quantity",
                            "mac",
                            "currency",
                            "private_impact_assessment",
                            "risk_assessment",
                            "serial_number"
                        };

            // Keeps the property order of typeof(assets).GetProperties(), not the order of
            // mFields. The same list then drives the column names, the placeholders and the
            // parameters, so all three line up.
            List<System.Reflection.PropertyInfo> prlist = new List<System.Reflection.PropertyInfo>();

            Array.ForEach(typeof(assets).GetProperties(), p => {
                if (mFields.Contains(p.Name))
                {
                    prlist.Add(p);
                }
            });

            // Builds INSERT INTO assets (a,b) VALUES (@a,@b) by appending a comma after every name
            // and trimming the last one afterwards.
            string tmpsql = string.Empty;

            tmpsql += @"INSERT INTO assets";
            tmpsql += " (";
            prlist.ForEach(p =>
            {
                tmpsql += string.Format("{0},", p.Name);
            });

            // Removes the comma left after the last column name, so '(a,b,' becomes '(a,b'.
            if (mFields.Length > 0) tmpsql = tmpsql.TrimEnd(new char[] { ',' });

            tmpsql += ") VALUES (";
            prlist.ForEach(p =>
            {
                tmpsql += string.Format("@{0},", p.Name);
            });
            // Same trim for the placeholder list, so '@a,@b,' becomes '@a,@b'.
            if (mFields.Length > 0) tmpsql = tmpsql.TrimEnd(new char[] { ',' });
            tmpsql += ")";

            SqlCommand mCMD = new SqlCommand(tmpsql);

            prlist.ForEach(p =>
            {
                // Each parameter is named '@' plus the property name so it binds to the matching
                // placeholder in VALUES. Its value is read from mData by reflection.
                mCMD.Parameters.AddWithNotNullValue(string.Format("@{0}", p.Name), p.GetValue(mData, null));
            });


            // Runs through ExcuteSQL without a transaction, unlike the Trans overload below.
            return conn.ExcuteSQL(mCMD);
        }

        /// <summary>
        /// Inserts one row per row of dtAssetID. Every row copies the field values of asset but
        /// gets its own new GUID key and takes asset_id from the assetnumber column, which
        /// dtAssetID must contain. Returns the number of inserts run, not a sum of affected rows,
        /// so three rows in dtAssetID return 3. An exception from any insert stops the loop and
        /// propagates, leaving commit or rollback to the owner of tran.
        /// </summary>
        public int Insert(assets asset, DataTable dtAssetID, Trans tran)
        {
            int result = 0;
            foreach (DataRow row in dtAssetID.Rows)
            {
                // Unlike the reflection-based Insert, this column list has no
                // historical_assets_state_records, mac, private_impact_assessment, risk_assessment
                // or serial_number, so this statement does not set those columns.
                using (SqlCommand cmd = new SqlCommand(@"insert into assets(asset_key,equipment_name,asset_id,equipment_type_key,version,model_type,
                        custodian_orgkey,custodian_userkey,ip_address,location,belbetra_serial,memo,status_key,
                        status_change_date,status_change_notes, price,
                        maintenance_companies_key,depreciation_years,maintenance_number,asset_residual,maintenance_due_date,
                        date_insurance,insured,leasing_companies_key,acceptance_date,rental_odd_numbers,date_storage,
                        rental_costs,warranty,lease_expiration_date,dealers,dealer_contact,user_field1,user_field2,
                        user_field3,user_field4,user_field5,user_field6,user_field7,user_field8,user_field9,user_field10,
                        purchase_order_no,last_updated_user_key,last_updated_date,asset_photos
,quantity,currency) values(@assetKey,@eqName,@assetId,@eqTyplKey,@version,@modelType,@cusOrgKey,
                        @cusUserkey,@ipAddress,@location,@belbetra,@memo,@statusKey,@sChangeDate,@sChangeNote,
                        @price,@mainKey,@depYears,@mainNumber,@assetResidual,@mainDueDate,@dateIn,@insured,@leasKey,
                        @accepDate,@rentalOddNum,@DateStorage,@rentalCost,@warranty,@leaseDate,@dealer,@dealerContact,
                        @userField1,@userField2,@userField3,@userField4,@userField5,@userField6,@userField7,@userField8,
                        @userField9,@userField10,@purchaseNo,@lastUserKey,@lastDate
,@asset_photos,@quantity,@currency)"))
                {
                    // A new GUID string per row keeps asset_key distinct even though every row
                    // copies the same asset values. asset.asset_key is not used here.
                    cmd.Parameters.AddWithValue("@assetKey", Guid.NewGuid().ToString());
                    cmd.Parameters.AddWithValue("@eqName", asset.equipment_name);
                    // ToString turns a DBNull cell into an empty string, so a missing asset number
                    // is stored as '' rather than NULL.
                    cmd.Parameters.AddWithValue("@assetId", row["assetnumber"].ToString());
                    cmd.Parameters.AddWithValue("@eqTyplKey", asset.equipment_type_key);
                    cmd.Parameters.AddWithValue("@version", asset.version);
                    cmd.Parameters.AddWithValue("@modelType", asset.model_type);
                    cmd.Parameters.AddWithValue("@cusOrgKey", asset.custodian_orgkey);
                    cmd.Parameters.AddWithValue("@cusUserkey", asset.custodian_userkey);
                    cmd.Parameters.AddWithValue("@ipAddress", asset.ip_address);
                    cmd.Parameters.AddWithValue("@location", asset.location);
                    cmd.Parameters.AddWithValue("@belbetra", asset.belbetra_serial);
                    cmd.Parameters.AddWithValue("@memo", asset.memo);
                    cmd.Parameters.AddWithValue("@statusKey", asset.status_key);
                    cmd.Parameters.AddWithValue("@sChangeDate", asset.status_change_date);
                    cmd.Parameters.AddWithValue("@sChangeNote", asset.status_change_notes);

                    cmd.Parameters.AddWithValue("@price", asset.price);
                    cmd.Parameters.AddWithValue("@mainKey", asset.maintenance_companies_key);
                    cmd.Parameters.AddWithValue("@depYears", asset.depreciation_years);
                    cmd.Parameters.AddWithValue("@mainNumber", asset.maintenance_number);
                    cmd.Parameters.AddWithValue("@assetResidual", asset.asset_residual);
                    cmd.Parameters.AddWithValue("@mainDueDate", asset.maintenance_due_date);
                    cmd.Parameters.AddWithValue("@dateIn", asset.date_insurance);
                    cmd.Parameters.AddWithValue("@insured", asset.insured);
                    cmd.Parameters.AddWithValue("@leasKey", asset.leasing_companies_key);
                    cmd.Parameters.AddWithValue("@accepDate", asset.acceptance_date);
                    cmd.Parameters.AddWithValue("@rentalOddNum", asset.rental_odd_numbers);
                    cmd.Parameters.AddWithValue("@DateStorage", asset.date_storage);
                    cmd.Parameters.AddWithValue("@rentalCost", asset.rental_costs);
                    cmd.Parameters.AddWithValue("@warranty", asset.warranty);
                    cmd.Parameters.AddWithValue("@leaseDate", asset.lease_expiration_date);
                    cmd.Parameters.AddWithValue("@dealer", asset.dealers);
                    cmd.Parameters.AddWithValue("@dealerContact", asset.dealer_contact);
                    cmd.Parameters.AddWithValue("@userField1", asset.user_field1);
                    cmd.Parameters.AddWithValue("@userField2", asset.user_field2);
                    cmd.Parameters.AddWithValue("@userField3", asset.user_field3);
                    cmd.Parameters.AddWithValue("@userField4", asset.user_field4);
                    cmd.Parameters.AddWithValue("@userField5", asset.user_field5);
                    cmd.Parameters.AddWithValue("@userField6", asset.user_field6);
                    cmd.Parameters.AddWithValue("@userField7", asset.user_field7);
                    cmd.Parameters.AddWithValue("@userField8", asset.user_field8);
                    cmd.Parameters.AddWithValue("@userField9", asset.user_field9);
                    cmd.Parameters.AddWithValue("@userField10", asset.user_field10);
                    cmd.Parameters.AddWithValue("@purchaseNo", asset.purchase_order_no);
                    cmd.Parameters.AddWithValue("@lastUserKey", asset.last_updated_user_key);
                    cmd.Parameters.AddWithValue("@lastDate", asset.last_updated_date);
                    cmd.Parameters.AddWithValue("@asset_photos", asset.asset_photos);
                    cmd.Parameters.AddWithValue("@quantity", asset.quantity);
                    cmd.Parameters.AddWithValue("@currency", asset.currency);
                    // Each insert joins the caller's transaction, and the using block disposes the
                    // command after it runs.
                    conn.ExecuteNonQuery(cmd,tran);
                }
                result++;
            }
            return result;
        }

        /// <summary>
        /// 設定完畢之後,更新belbetra裡頭的資訊
        /// </summary>
        /// <param name="asset">assets物件</param>
        /// <param name="belbetra_serials">belbetra_serial清單</param>
        /// <returns></returns>
        public int AssetUpdateBelbeTra(assets asset, List<String> belbetra_serials, Trans tran)
        {
            // Copies the asset's custodian, asset id and location onto each belbetra row whose
            // serial is in belbetra_serials, inside the caller's transaction.
            System.Text.StringBuilder sbSQL = new System.Text.StringBuilder();
            // Each serial is quote-doubled and then joined with ','. Wrapped in the outer quotes
            // of the SQL, serials A and B become in ('A','B').
            string strSerial = string.Join("','", belbetra_serials.Select(s => SqlEscape(s)).ToArray());

            // With an empty list no statement is built, so sbSQL stays empty and that empty text
            // is what gets passed to ExecuteNonQuery.
            if (belbetra_serials.Count > 0)
            {
                // When a custodian user is set, organization_key is looked up from that user's
                // org_key in users, and userkey becomes the user key. A null asset_id is written
                // as an empty string.
                if (!string.IsNullOrEmpty(asset.custodian_userkey))
                {
                    sbSQL.AppendFormat(@"update belbetra set organization_key=(select org_key from
users where users_key='{0}')
,userkey=N'{0}',asset=N'{1}',location=N'{4}' from belbetra where
belbetra.serial in ('{2}');",
SqlEscape(asset.custodian_userkey),
SqlEscape(asset.asset_id==null?string.Empty:asset.asset_id),
strSerial,
SqlEscape(asset.custodian_orgkey),
SqlEscape(asset.location));
                }
                else
                {
                    // Without a custodian user, the device is assigned to custodian_orgkey
                    // directly and userkey is cleared to an empty string.
                    sbSQL.AppendFormat(@"update belbetra set organization_key=N'{0}'
,userkey=N'',asset=N'{1}',location=N'{3}' where serial in ('{2}');",
                    SqlEscape(asset.custodian_orgkey),
                    SqlEscape(asset.asset_id == null ? string.Empty : asset.asset_id),
                    strSerial,
                    SqlEscape(asset.location));
                }
            }
            // Runs inside tran, so it commits or rolls back with whatever else the caller ran in
            // that transaction.
            return conn.ExecuteNonQuery(sbSQL.ToString(),tran);
        }

        /// <summary>
        /// 更新資料
        /// </summary>
        /// <param name="asset"></param>
        public int Update(assets asset, Trans tran)
        {
            // Overwrites every listed column of the row whose asset_key equals asset.asset_key.
            // Columns not in the SET list keep their stored values: mac, serial_number,
            // historical_assets_state_records, private_impact_assessment and risk_assessment.
            var cmd = new System.Data.SqlClient.SqlCommand("" +
"update assets set equipment_name=@eqName,asset_id=@assetId,equipment_type_key=@eqTyplKey," +
@"
                        version=@version,model_type=@modelType,custodian_orgkey=@cusOrgKey,custodian_userkey=@cusUserkey,
                        ip_address=@ipAddress,location=@location,belbetra_serial=@belbetra,memo=@memo,status_key=@statusKey,
                        status_change_date=@sChangeDate,status_change_notes=@sChangeNote,
                        price=@price,maintenance_companies_key=@mainKey,depreciation_years=@depYears,
                        maintenance_number=@mainNumber,asset_residual=@assetResidual,maintenance_due_date=@mainDueDate,
                        date_insurance=@dateIn,insured=@insured,leasing_companies_key=@leasKey,acceptance_date=@accepDate,
                        rental_odd_numbers=@rentalOddNum,date_storage=@DateStorage,rental_costs=@rentalCost,
                        warranty=@warranty,lease_expiration_date=@leaseDate,dealers=@dealer,
                        dealer_contact=@dealerContact,user_field1=@userField1,user_field2=@userField2,
                        user_field3=@userField3,user_field4=@userField4,user_field5=@userField5,user_field6=@userField6,
                        user_field7=@userField7,user_field8=@userField8,user_field9=@userField9,user_field10=@userField10,
                        purchase_order_no=@purchaseNo,last_updated_user_key=@lastUserKey,last_updated_date=@lastDate
,asset_photos=@asset_photos,quantity=@quantity,currency=@currency
                        where asset_key=@assetKey");
            cmd.Parameters.AddWithValue("@assetKey", asset.asset_key);
            cmd.Parameters.AddWithValue("@eqName", asset.equipment_name);
            cmd.Parameters.AddWithValue("@assetId", asset.asset_id);
            cmd.Parameters.AddWithValue("@eqTyplKey", asset.equipment_type_key);
            cmd.Parameters.AddWithValue("@version", asset.version);
            cmd.Parameters.AddWithValue("@modelType", asset.model_type);
            cmd.Parameters.AddWithValue("@cusOrgKey", asset.custodian_orgkey);
            cmd.Parameters.AddWithValue("@cusUserkey", asset.custodian_userkey);
            cmd.Parameters.AddWithValue("@ipAddress", asset.ip_address);
            cmd.Parameters.AddWithValue("@location", asset.location);
            cmd.Parameters.AddWithValue("@belbetra", asset.belbetra_serial);
            cmd.Parameters.AddWithValue("@memo", asset.memo);
            cmd.Parameters.AddWithValue("@statusKey", asset.status_key);
            cmd.Parameters.AddWithValue("@sChangeDate", asset.status_change_date);
            cmd.Parameters.AddWithValue("@sChangeNote", asset.status_change_notes);

            cmd.Parameters.AddWithValue("@price", asset.price);
            cmd.Parameters.AddWithValue("@mainKey", asset.maintenance_companies_key);
            cmd.Parameters.AddWithValue("@depYears", asset.depreciation_years);
            cmd.Parameters.AddWithValue("@mainNumber", asset.maintenance_number);
            cmd.Parameters.AddWithValue("@assetResidual", asset.asset_residual);
            cmd.Parameters.AddWithValue("@mainDueDate", asset.maintenance_due_date);
            cmd.Parameters.AddWithValue("@dateIn", asset.date_insurance);
            cmd.Parameters.AddWithValue("@insured", asset.insured);
            cmd.Parameters.AddWithValue("@leasKey", asset.leasing_companies_key);
            cmd.Parameters.AddWithValue("@accepDate", asset.acceptance_date);
            cmd.Parameters.AddWithValue("@rentalOddNum", asset.rental_odd_numbers);
            cmd.Parameters.AddWithValue("@DateStorage", asset.date_storage);
            cmd.Parameters.AddWithValue("@rentalCost", asset.rental_costs);
            cmd.Parameters.AddWithValue("@warranty", asset.warranty);
            cmd.Parameters.AddWithValue("@leaseDate", asset.lease_expiration_date);
            cmd.Parameters.AddWithValue("@dealer", asset.dealers);
            cmd.Parameters.AddWithValue("@dealerContact", asset.dealer_contact);
            cmd.Parameters.AddWithValue("@userField1", asset.user_field1);
            cmd.Parameters.AddWithValue("@userField2", asset.user_field2);
            cmd.Parameters.AddWithValue("@userField3", asset.user_field3);
            cmd.Parameters.AddWithValue("@userField4", asset.user_field4);
            cmd.Parameters.AddWithValue("@userField5", asset.user_field5);
            cmd.Parameters.AddWithValue("@userField6", asset.user_field6);
            cmd.Parameters.AddWithValue("@userField7", asset.user_field7);
            cmd.Parameters.AddWithValue("@userField8", asset.user_field8);
            cmd.Parameters.AddWithValue("@userField9", asset.user_field9);
            cmd.Parameters.AddWithValue("@userField10", asset.user_field10);
            cmd.Parameters.AddWithValue("@purchaseNo", asset.purchase_order_no);
            cmd.Parameters.AddWithValue("@lastUserKey", asset.last_updated_user_key);
            cmd.Parameters.AddWithValue("@lastDate", asset.last_updated_date);
            cmd.Parameters.AddWithValue("@asset_photos", asset.asset_photos);
            cmd.Parameters.AddWithValue("@quantity", asset.quantity);
            cmd.Parameters.AddWithValue("@currency", asset.currency);
            // SqlClient does not send a parameter whose Value is null, so each null is swapped for
            // DBNull.Value and the column stores NULL. This loop must run after all parameters are
            // added.
            foreach (SqlParameter p in cmd.Parameters) if (p.Value == null) p.Value = DBNull.Value;
            return conn.ExecuteNonQuery(cmd,tran);
        }

        /// <summary>
        /// 屬性設定(變更掌管部門、掌管人)
        /// </summary>
        /// <param name="orgKey"></param>
        /// <param name="userKey"></param>
        /// <param name="assetKey"></param>
        public int ModifyKey(string orgKey, string userKey, string assetKey)
        {

            // Reassigns the custodian org and user for several assets at once. assetKey is a
            // pre-joined ',' list, handled by SqlEscapeList as in Delete. A null orgKey or userKey
            // formats as an empty string, so that column is set to '' rather than NULL.
            string sqlQuery = string.Format(@"update assets set custodian_orgkey='{0}',custodian_userkey='{1}' 
                        where asset_key in('{2}')", SqlEscape(orgKey), SqlEscape(userKey), SqlEscapeList(assetKey));

            // Runs outside any transaction.
            return conn.ExecuteNonQuery(sqlQuery);
        }


        /// <summary>
        /// 使用資料與類別名稱判斷該筆資料是否存在
        /// </summary>
        /// <param name="eqName"></param>
        /// <param name="proType"></param>
        /// <returns></returns>
        public int GetCount(string eqName, string proType, string assetKey)
        {
            // A nonzero result means another asset already has this equipment name and type.
            string sqlQuery = @"select count(*) from assets where equipment_name=@equipment_name and 
                        equipment_type_key=@equipment_type_key ";

            // An empty assetKey counts all rows, while a non-empty key excludes that asset so a
            // record is not counted against itself. A null assetKey is not equal to "", so it
            // takes the exclude branch and binds '' through the ?? fallback.
            if (assetKey != "")
            {
                sqlQuery += " and asset_key <> @asset_key";
            }
            SqlCommand mCommand = new SqlCommand(sqlQuery);
            mCommand.Parameters.AddWithValue("@equipment_name", eqName);
            mCommand.Parameters.AddWithValue("@equipment_type_key", proType);
            if (assetKey != "")
            {
                mCommand.Parameters.AddWithValue("@asset_key", assetKey ?? string.Empty);
            }
            // count(*) is an int in SQL Server, which this cast relies on.
            return (int)conn.GetScalar(mCommand);
        }

        /// <summary>
        /// 生命週期管理依 AssetId 檢查資料是否存在
        /// </summary>
        public int GetlifeCyleMainAssetIDExist(string assetId, string assetKey)
        {
            // Same pattern as GetCount but keyed on asset_id alone. For example, asset id 100
            // already held by another asset returns 1 even while that other asset's key is
            // excluded.
            string sqlQuery = "select count(*) from assets where asset_id=@assetId ";
            if (assetKey != "")
            {
                sqlQuery += " and asset_key <> @asset_key";
            }
            SqlCommand mCommand = new SqlCommand(sqlQuery);
            mCommand.Parameters.AddWithValue("@assetId", assetId);
            if (assetKey != "")
            {
                mCommand.Parameters.AddWithValue("@asset_key", assetKey ?? string.Empty);
            }
            return (int)conn.GetScalar(mCommand);
        }

        /// <summary>
        /// 依BelbeTra序號取得asset內容
        /// </summary>
        /// <param name="serial"></param>
        /// <returns></returns>
        public DataTable GetAssetsBySerial(string serial)
        {
            // Wrapping the joined select as Table1 lets the outer WHERE filter on belbetra_serial
            // from assets.*. Unlike GetAssetByKey, org_name and org_key come only from
            // custodian_orgkey, and quantity1 reads 0 for a null quantity.
            string sqlQuery = @"select * from (SELECT assets.*, belbetra.computername, 
                            product_type.product_type_name, users.disaplay_name, 
                            (select fullname from vorg where org_key= assets.custodian_orgkey) as org_name, 
                            assets.custodian_orgkey as org_key,assets.status_key as status, isnull(quantity,0) as quantity1
                            FROM assets LEFT OUTER JOIN users ON assets.custodian_userkey = users.users_key LEFT OUTER JOIN
                            product_type ON assets.equipment_type_key = product_type.product_type_key LEFT OUTER JOIN
                            belbetra ON assets.belbetra_serial = belbetra.serial) Table1 where belbetra_serial = @serial";

            SqlCommand mCommand = new SqlCommand(sqlQuery);
            // A null serial binds as '', which matches assets whose belbetra_serial is an empty
            // string.
            mCommand.Parameters.AddWithValue("@serial", serial ?? string.Empty);
            return conn.GetDataTable(mCommand);
        }

        /// <summary>
        /// 取得資產盤點明細
        /// </summary>
        /// <returns></returns>
        public DataTable GetAssetCheckMainForRptIAD012()
        {
            // Only rows with isdelete 0 or NULL are returned.
            SqlCommand mCommand = new SqlCommand(@"select asset_check_name, asset_check_main_key 
from asset_check_main 
where isdelete = 0 or isdelete is null
order by asset_check_name");
            return conn.GetDataTable(mCommand);
        }

        /// <summary>
        /// 取得產品名稱(增加distinct)
        /// </summary>
        /// <returns></returns>
        public DataTable GetAssetEquipmentNameForRptIAD028()
        {
            // Gives one row per distinct equipment name, including a single NULL row if any asset
            // has no name.
            SqlCommand mCommand = new SqlCommand(@"select  distinct equipment_name
        from assets");
            return conn.GetDataTable(mCommand);
        }

        /// <summary>
        /// 設備採購單
        /// </summary>
        /// <returns></returns>
        public DataTable GetAssetPurchaseOrderForRptIAD001()
        {
            // Together the two conditions exclude both empty and missing order numbers.
            SqlCommand mCommand = new SqlCommand(@"select distinct purchase_order_no
	from assets a	
	where purchase_order_no<>''	 and purchase_order_no is not null 
	order by purchase_order_no");
            return conn.GetDataTable(mCommand);
        }

        /// <summary>
        /// 取得資產的掌管人資料
        /// </summary>
        /// <returns></returns>
        public DataTable GetAssetUsersForRptIAD031()
        {
            // The inner query resolves each asset's organization from the custodian user when one
            // is set, and otherwise from custodian_orgkey. Only assets with a non-empty
            // custodian_userkey are included. The outer query keeps distinct user, name and
            // organization combinations. Assets with no organization get the literal key
            // 'unassigned' and a fixed display name.
            SqlCommand mCommand = new SqlCommand(@"select distinct custodian_userkey,disaplay_name,
	case when ISNULL(org_key,'')='' then N'未歸屬部門' 
		 else (select fullname from vorg v where v.org_key=temp.org_key) end the_name,
	case when ISNULL(org_key,'')='' then 'unassigned' 
		 else org_key end organization_key	
	from (
	select asset_id,equipment_name,custodian_userkey,custodian_orgkey,status_key,purchase_order_no,
	case when ISNULL(status_change_date,'')='' then ''
		 else substring(status_change_date,1,4)+'/'+substring(status_change_date,5,2)+'/'+substring(status_change_date,7,2) end as status_change_date,	
		(case when ISNULL(custodian_userkey,'')<>''
			 then (select org_key from users u where u.users_key=a.custodian_userkey)
			 else custodian_orgkey end) org_key,
		(select disaplay_name from users us where us.users_key= a.custodian_userkey)disaplay_name,
	(select product_type_name from product_type p where a.equipment_type_key=p.product_type_key)product_type_name
	from assets a
	where custodian_userkey<>''
	)temp
	order by the_name,disaplay_name");
            return conn.GetDataTable(mCommand);
        }

        /// <summary>
        /// 資產盤點主檔
        /// </summary>
        /// <returns></returns>
        public DataTable GetAssetCheckMainForRptIAD055()
        {
            // AID is the asset id, a backslash and the equipment name: id 17 and Printer give
            // '17\Printer', and an empty or null id gives '\Printer'. Because isdelete<>1 is not
            // true for NULL, product types flagged 1 or with a NULL flag both give a null
            // product_type_name.
            SqlCommand mCommand = new SqlCommand(@"select CAST(asset_key AS NVARCHAR(500))asset_key ,CAST(as_id AS NVARCHAR) + '\' + equipment_name AS AID,p.product_type_name 
	from (select case when ISNULL(asset_id,'')='' then '' else asset_id end as_id,* from assets)a  
		left join (select product_type_key,product_type_name from product_type where isdelete<>1 )p on p.product_type_key=a.equipment_type_key
	where 1=1  
	order by AID");
            return conn.GetDataTable(mCommand);
        }

        /// <summary>
        /// 資產設備列表
        /// </summary>
        /// <returns></returns>
        public DataTable GetAssetCheckMainForRptIAD044()
        {
            // Groups by order number and equipment name, so Product_Quantity counts the assets
            // sharing both. serial is a new newid on every row and every run.
            SqlCommand mCommand = new SqlCommand(@"select cast( newid() as varchar(50)) as serial, count(purchase_order_no)as Product_Quantity,equipment_name as Product ,purchase_order_no
	from assets 
	where purchase_order_no <>''  
	group by purchase_order_no,equipment_name 
	order by purchase_order_no");
            return conn.GetDataTable(mCommand);
        }

        /// <summary>
        /// 取得資產的類別資料
        /// </summary>
        /// <returns></returns>
        public DataTable GetAllAssetsForRptIAS005()
        {
            // Lists product types whether or not any asset uses them. isdelete<>1 also drops types
            // whose isdelete is NULL.
            SqlCommand mCommand = new SqlCommand(@"select product_type_key,product_type_name
	            from product_type
	            where isdelete<>1
                order by product_type_name");
            return conn.GetDataTable(mCommand);
        }

        /// <summary>
        /// 資產使用現況(按設備類別)
        /// </summary>
        /// <returns></returns>
        public DataTable GetAssetCheckMainForRptIAD010()
        {
            // Only product types used by at least one asset and flagged 0 or NULL appear. Since
            // equipment_type_key equals product_type_key through the join, the distinct gives one
            // row per type.
            SqlCommand mCommand = new SqlCommand(@"select distinct equipment_type_key,product_type_key,product_type_name 
from ( select at.equipment_type_key,pt.product_type_name,pt.product_type_key, 
case when (at.custodian_orgkey='' or at.custodian_orgkey is null) then (N'unassigned') else at.custodian_orgkey end organization_key 
from assets at inner join product_type pt on at.equipment_type_key =pt.product_type_key 
where (pt.isdelete=0 or pt.isdelete is null)
) TempTable 
where 1=1 
order by product_type_name asc");
            return conn.GetDataTable(mCommand);
        }

        /// <summary>
        /// 資產設備列表
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="orgAuth"></param>
        /// <returns></returns>
        public DataTable GetAssetsList(string keyword, string orgAuth)
        {
            // Lists assets with no belbetra serial and no computer_relation row. The organization
            // falls back to the custodian user's org when custodian_orgkey is empty. orgAuth is
            // appended as raw SQL text directly after the keyword condition. Ordering by length
            // and then by value puts '9' before '10'.
            SqlCommand mSQLCmd = new SqlCommand(@"select table1.* from (select asset_key,asset_id as assetnumber,'' as assign_key
                        ,case when isnull(a.custodian_orgkey,'')='' then (select org_key from users 
                        where users_key=a.custodian_userkey) else a.custodian_orgkey end as organization_key
                        , custodian_userkey as users_key,equipment_name as product_name 
                        ,(select product_type_name from product_type where product_type_key=a.equipment_type_key) as product_type_name 
                        ,(SELECT disaplay_name FROM users WHERE users_key = a.custodian_userkey) AS disaplay_name
                        ,case when isnull(a.custodian_orgkey,'')='' then 
                        (select fullname from vorg inner join users on vorg.org_key=users.org_key and users_key=a.custodian_userkey)
                        else (select fullname from vorg where vorg.org_key=a.custodian_orgkey) end AS org_name 
                        from assets a where isnull(belbetra_serial,'')='' and asset_key not in (select asset_key from computer_relation
                        )) table1 "
                + @" where product_name like @proName or assetnumber like @assetNum " + orgAuth + " ORDER BY " +
                @" LEN(assetnumber), assetnumber");
            // A keyword of PC becomes '%PC%'. An empty keyword gives '%%', which matches any
            // non-null value. Any % or _ in the keyword stays a wildcard.
            mSQLCmd.Parameters.AddWithValue("@proName", string.Format("%{0}%", keyword));
            mSQLCmd.Parameters.AddWithValue("@assetNum", string.Format("%{0}%", keyword));
            return conn.GetDataTable(mSQLCmd);
        }


        /// <summary>
        /// 取消掛載電腦
        /// </summary>
        /// <param name="assetKey"></param>
        public Result UnAttachComputer(List<string> assetKey)
        {
            // The Result starts as success with an empty Value, and only an exception sets Error
            // and stores its message. The caller reads Error because nothing is thrown.
            Result result = new Result();
            result.Error = false;
            result.Value = string.Empty;
            // Each key is quote-doubled and joined into the IN list; no split is needed because
            // the keys arrive as a list. An empty list gives in (''), which matches only rows
            // whose asset_key is ''.
            string sqlQuery = string.Format(@"delete from computer_relation where asset_key in ('{0}');",
            string.Join("','", assetKey.Select(k => SqlEscape(k)).ToArray()));

            try
            {
                using (SqlCommand cmd = new SqlCommand(sqlQuery))
                {
                    // Runs without a transaction, and the value ExcuteSQL returns is discarded.
                    conn.ExcuteSQL(cmd);
                }
            }
            catch (Exception ex)
            {
                result.Error = true;
                result.Value = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// 取得資產產品類別(增加distinct)
        /// </summary>
        /// <returns></returns>
        public DataTable GetAssetsType()
        {
            // Only types used by at least one asset; isnull(pt.isdelete,0)=0 treats a missing flag
            // as not deleted.
            SqlCommand mSQLCmd = new SqlCommand(@"select distinct product_type_key,product_type_name 
from ( select pt.product_type_name,pt.product_type_key 
		from assets at 
		inner join product_type pt on at.equipment_type_key =pt.product_type_key 
		where isnull(pt.isdelete,0)=0
		) TempTable 
order by product_type_name asc ");
            return conn.GetDataTable(mSQLCmd);
        }


        /// <summary>
        /// 釋放交易資料
        /// </summary>
        /// <param name="tran"></param>
        public void ReleaseTransaction(ref System.Data.Common.DbTransaction tran)
        {
            // Each cleanup step has its own empty catch, so a failure disposing the transaction
            // does not stop the connection close, and neither failure reaches the caller.
            try
            {
                if (tran != null)
                {
                    tran.Dispose();
                    // Setting the ref parameter to null also clears the caller's variable, so a
                    // second call skips the dispose.
                    tran = null;
                }
            }
            catch (Exception) { }

            try
            {
                // Closes the entity context's connection only when it exists and is Open.
                if (this.BelbeTraEntitiesBILLContext.BelbeTraEntities.Connection != null &&
                    this.BelbeTraEntitiesBILLContext.BelbeTraEntities.Connection.State == ConnectionState.Open)
                {
                    this.BelbeTraEntitiesBILLContext.BelbeTraEntities.Connection.Close();
                }
            }
            catch (Exception) { }
        }


        /// <summary>
        /// 釋出資產
        /// </summary>
        /// <param name="belbetra_serials"></param>
        /// <returns></returns>
        public BelbeTraSystem.Struct.Result ReleasedAsset(string belbetra_serials, string computer_guids, Trans mTrans, bool _RemoveAssetid)
        {

            /*
            * ①把serial對應到的asset.belbetra_serial 清為空白
            * ②清除computer_relation的內容
            * ③清除belbetra內的asset
            * 
            * */

            BelbeTraSystem.Struct.Result result = new BelbeTraSystem.Struct.Result();
            try
            {
                result.Error = false;

                // belbetra_serials is a pre-joined ',' list as in Delete, and the same escaped
                // list feeds every statement in the batch.
                string escapedSerials = SqlEscapeList(belbetra_serials);

                // The statements run as one batch in mTrans. {1} holds the belbetra update only
                // when _RemoveAssetid is true. When it is false, {1} is empty and belbetra keeps
                // its asset value while assets and computer_relation are still cleared.
                string sqlQuery = string.Format(@"
UPDATE assets SET belbetra_serial='' WHERE belbetra_serial IN ('{0}');
{1}
DELETE FROM computer_relation WHERE belbetra_serial IN ('{0}'); ",
escapedSerials,
_RemoveAssetid ? string.Format("UPDATE belbetra SET asset='' WHERE serial IN ('{0}');", escapedSerials)
: string.Empty);

                System.Data.Common.DbCommand mCommand = this.conn.GetSqlStringCommond(sqlQuery);

                // iValue holds the ExecuteNonQuery result for the whole batch. On an exception
                // iValue is not set, and Value carries the message instead.
                result.iValue = this.conn.ExecuteNonQuery(mCommand, mTrans);
            }
            catch (Exception ex)
            {
                result.Value = ex.Message;
                result.Error = true;
            }

            return result;


        }


        /// <summary>
        /// 資產盤點-取得建立盤點資產的資料
        /// </summary>
        ///
        /// <param name="mUserKey">使用者編號</param>
        /// <param name="mLng">使用者介面語系</param>
        /// <param name="filter"></param>
        /// <returns>System.Data.DataTable</returns>
        public DataTable GetAssetCheckCreateAssetData(string mUserKey, BelbeTraLibrary.Languages mLng, string filter)
        {
            // 取得登入者的組織範圍
            string organizationCondition = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, "DT1", "organization_key", (security_group_organizationService)null);

            // 資產狀態
            BelbeTra.Common.AssetStatus assetStatus = new BelbeTra.Common.AssetStatus(mLng);

            // Builds the WHEN branches of the status_name CASE from the status list for mLng, so
            // an item with key k and label L adds " WHEN 'k' THEN N'L' ". Statuses missing from
            // the list fall to ELSE ''.
            System.Text.StringBuilder sbSql = new System.Text.StringBuilder();
            foreach (var row in assetStatus.AssetStatusItems)
            {
                sbSql.AppendFormat(" WHEN '{0}' THEN N'{1}' ", row[0], row[1]);
            }
            string strAssetStatusSql = sbSql.ToString();

            // {0} gets the WHEN branches, {1} the organization scope condition and {2} the
            // caller's filter. Because {2} sits directly after WHERE, filter must be a complete
            // condition, and the organization condition must carry its own connector. The INNER
            // JOIN drops assets whose product type is missing or deleted. org_name is the user's
            // fullname whenever a custodian user is set, and the org's fullname when only an org
            // is set. selected starts as a bit 0.
            string assetCheckCreateAssetDataSql = string.Format(@"
SELECT *
  FROM (
             SELECT CAST(0 as bit) AS selected, assets.equipment_name AS product_name, product_type.product_type_name,
                    CASE status_key  
                    {0}
                    ELSE '' END AS status_name,
                    CASE WHEN ISNULL(assets.custodian_orgkey, '') <> '' AND ISNULL(assets.custodian_userkey, '') <> '' 
                              THEN vusers_data.fullname
                         WHEN ISNULL(assets.custodian_orgkey, '')  = '' AND ISNULL(assets.custodian_userkey, '') <> '' 
                              THEN vusers_data.fullname
                         WHEN ISNULL(assets.custodian_orgkey, '') <> '' AND ISNULL(assets.custodian_userkey, '')  = '' 
                              THEN vorg.fullname
                         ELSE '未歸屬組織' 
                         END AS org_name,
                    vusers_data.disaplay_name AS owner_name, 
                    CASE WHEN assets.custodian_orgkey IS NULL OR assets.custodian_orgkey = '' 
                              THEN (SELECT org_key 
                                      FROM users 
                                     WHERE users_key = custodian_userkey)
                         ELSE assets.custodian_orgkey
                         END AS organization_key, 
                    belbetra.computername, 
                    assets.asset_id AS assetnumber, assets.date_storage AS instockdate,	assets.model_type AS product_model, 
                    assets.ip_address, assets.location, assets.asset_key AS product_serial, assets.status_key AS product_status,
                    assets.user_field1, assets.user_field2, assets.user_field3, assets.user_field4, assets.user_field5, 
                    assets.user_field6, assets.user_field7, assets.user_field8, assets.user_field9, assets.user_field10
               FROM assets 
         INNER JOIN product_type ON assets.equipment_type_key = product_type.product_type_key 
                                    AND (product_type.isdelete is null OR product_type.isdelete = 0)    
          LEFT JOIN users ON assets.custodian_userkey = users.users_key 
                             AND (users.isdelete is null OR users.isdelete = 0)
          LEFT JOIN vorg ON assets.custodian_orgkey = vorg.org_key 
                            AND vorg.isdelete = '0'
          LEFT JOIN vusers_data ON assets.custodian_userkey = vusers_data.users_key
          LEFT JOIN belbetra ON assets.belbetra_serial = belbetra.serial 
                               AND ISNULL(belbetra.isdelete, 0) = 0 
                               AND recorddisable = 'N'
  ) AS DT1
 WHERE {2} 
       {1}; ", strAssetStatusSql, organizationCondition, filter);

            // Runs through GetSqlStringCommond and ExecuteDataTable, outside any transaction.
            System.Data.Common.DbCommand mCommand = conn.GetSqlStringCommond(assetCheckCreateAssetDataSql);

            DataTable d = conn.ExecuteDataTable(mCommand);

            //因舊程式會在DataTable匯入新的Row並指定最開始的欄位為ture
            //但可能因為什麼原因導致該欄位類型為字串(在MySql我轉換為字串可以正確把類型轉為Bool)
            if (!d.Columns[0].DataType.Equals(typeof(Boolean)))
            {
                //由於DataTable不可指定已有資料列的欄位類型所以我們一樣先複製它
                //將該欄的類型我們指定Boolean然後匯入所有Rows該欄位即可轉為Boolean
                //本來原則上就該用Bool類型去取得DataTable的
                DataTable result = d.Clone();
                result.Columns[0].DataType = typeof(Boolean);
                foreach (DataRow row in d.Rows)
                    result.ImportRow(row);
                d = result;
            }
            // Column 0 (selected) is Boolean in the returned table, either as the query produced
            // it or after the conversion above.
            return d;
        }


        /// <summary>
        /// 查出某欄位有多少不重複的資料
        /// </summary>
        /// <param name="mFieldName"></param>
        /// <returns></returns>
        public List<string> GetColumnDistinct(string mFieldName)
        {
            // Reads the named column for every asset and keeps each distinct non-empty string
            // value in the order first seen. On any error the exception is logged and the values
            // collected so far are returned.
            List<string> lstRecords = new List<string>();
            try
            {
                // The name must match an assets property, ignoring case, before it is placed into
                // the SELECT. An unknown name throws ArgumentException, which the catch below
                // logs, so the method returns an empty list.
                if (!typeof(assets).GetProperties().Any(p => string.Equals(p.Name, mFieldName, StringComparison.OrdinalIgnoreCase)))
                    throw new ArgumentException("Unknown column name.", "mFieldName");
                string sqlQuery = string.Format(@"SELECT {0} FROM assets", mFieldName);
                System.Data.Common.DbCommand mCommand = conn.GetSqlStringCommond(sqlQuery);
                using (System.Data.Common.DbDataReader reader = conn.ExecuteReader(mCommand))
                {
                    while (reader.Read())
                    {
                        string val = BelbeTraLibrary.Commons.Convert.ConvertObjToString(reader.GetValue(0));
                        // The non-short-circuit & evaluates both sides but gives the same result
                        // as &&. List.Contains scans linearly, so n rows with d distinct values
                        // cost about n times d comparisons.
                        if ((!string.IsNullOrEmpty(val)) & (!lstRecords.Contains(val)))
                            lstRecords.Add(val);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs under ITConsole with Namespace.Type.Method as the source, so errors surface
                // only in the log and never reach the caller.
                BelbeTraLibrary.Diagnostics.WriteLine("ITConsole",
                    string.Format("{0}.{1}",
                            System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName,
                            System.Reflection.MethodBase.GetCurrentMethod().Name),
                      ex.Message);
            }
            return lstRecords;
        }


        /// <summary>
        /// Returns, without running it, an UPDATE that copies ip, mac, organization, user key and
        /// asset id from the belbetra row with this serial onto the linked asset. The custodian org
        /// is the user's org when belbetra has a user key, and otherwise belbetra's
        /// organization_key.
        /// </summary>
        public string AddAssetUpdateSQL(string serial) {
            BelbeTraSystem.Data.DataAccessLayer dal = SQL.getDAL();

            string sql = string.Empty;
            string inner_join1 = string.Empty;
            string inner_join2 = string.Empty;

            // SQL Server's UPDATE with SET then FROM needs the joins after SET, placeholder {1}.
            // MySQL's UPDATE with JOIN then SET needs them before SET, placeholder {0}. Each case
            // fills one placeholder and leaves the other empty. Any other provider name leaves
            // both empty, so s and users are never joined.
            switch (dal.ProviderName)
            {
                case "System.Data.SqlClient":
                    inner_join1 = @"
FROM assets
INNER JOIN belbetra s ON assets.belbetra_serial = s.serial
LEFT JOIN users ON s.userkey = users.users_key";
                    inner_join2 = "";
                    break;
                case "MySql.Data.MySqlClient":
                    inner_join1 = "";
                    inner_join2 = @"
INNER JOIN belbetra s ON assets.belbetra_serial = s.serial
LEFT JOIN users ON s.userkey = users.users_key";
                    break;
            }

            // For SQL Server and serial ABC this yields UPDATE assets SET assets.ip_address =
            // s.ip, ... FROM assets INNER JOIN belbetra s ... WHERE assets.belbetra_serial =
            // 'ABC';
            sql = string.Format(@"UPDATE assets
            {0}
            SET assets.ip_address = s.ip,
                assets.mac = s.mac,
	            assets.custodian_orgkey = CASE WHEN ISNULL(s.userkey,'')='' THEN s.organization_key ELSE users.org_key END,
	            assets.custodian_userkey = s.userkey,
	            assets.asset_id = s.asset
            {1}
            WHERE assets.belbetra_serial = '{2}';", inner_join2, inner_join1, SqlEscape(serial));

            // The text goes through the DAL's ConverToMySQL before it is returned, whichever
            // provider is active.
            return dal.ConverToMySQL(sql, true);
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside '...' in SQL text, turning it's into
        /// it''s. Null stays null, which string.Format then writes as empty.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Treats the input as values already joined by ',', escapes each piece and rejoins them
        /// with the same separator. So a','b stays a','b, while a stray quote as in x'y becomes
        /// x''y. Input without the separator is treated as one value, and null returns null.
        /// </summary>
        private static string SqlEscapeList(string joinedValues)
        {
            if (joinedValues == null) return null;
            return string.Join("','", joinedValues.Split(new[] { "','" }, StringSplitOptions.None)
                .Select(v => SqlEscape(v)).ToArray());
        }
    }
}

/*
 * Builds the child rows saved with a policy: file-audit details, SSIDs, gateways and VPNs, taken
 * from the edits stored in _pset.ModifyItems under keys such as "ssids_add" or "vpn_remove". The
 * lstGet…AddRows and RemoveRows helpers each read one key, keep the entries whose selected flag is
 * "Y" and map them to entity objects; the SingleRecord helpers skip that filter. Each
 * Getpolicy_…_InsertRows method merges those lists with the current entries held in the matching
 * _lstn_policy_* field. When _item_keyVSPolicyKeys has one entry, only the additions are emitted;
 * otherwise kept entries come first and leftover additions follow. Audit, SSID and gateway results
 * are positional value lists whose order must match the insert columns, while VPN results are
 * policy_vpn objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BelbeTra.DAL;
using System.Data.SqlClient;
using BelbeTra.Common;
using BelbeTra.Entity.Model;
using BelbeTra.Entity;

namespace BelbeTra.BLL.Business
{
	public partial class policy_customize_block : BaseService , Ipolicy_customize_block
	{
		/// <summary>
		/// Each returned row holds 15 values in this order: new GUID string, policy_key, scan_path,
		/// include_sub_folder, scan_conditions, the five audit_action flags (read comes from column
		/// audit_action_read1), enable_data_backup, save_file_path, account, password and
		/// domain_name.
		/// </summary>
		private List<List<Object>> Getpolicy_audit_files_detail_InsertRows(string policy_key)
		{
			List<DataRow> lstnnAuditFileDetailAdds = new List<DataRow>();
			List<List<object>> policyInsertRows = new List<List<object>>();
			List<DataRow> lstn_policy_remove = new List<DataRow>();

			// With a single entry, the existing _lstn_policy_audit_files_detail items are not
			// carried over, so the result is only the added rows from the loop below.
			if (_item_keyVSPolicyKeys.Count == 1)
			{
				//只存在个体不需要检查policy_remove
				lstnnAuditFileDetailAdds = this.lstGetFileAuditDetailAddRows() ;
			}
			else
			{
				lstnnAuditFileDetailAdds = this.lstGetFileAuditDetailAddRows();
				if (_pset.ModifyItems.ContainsKey("FileAudit_remove"))
				{
					// Copy() detaches the rows from the stored DataTable, so later work on this
					// list leaves the ModifyItems table untouched.
					lstn_policy_remove = (_pset.ModifyItems["FileAudit_remove"] as DataTable).Copy().AsEnumerable().Select(i => i).ToList();
				}
				
				// Each existing detail is dropped if removed, replaced if re-added, or else kept
				// with its own values.
				foreach (policy_audit_files_detail item in _lstn_policy_audit_files_detail)
				{
					// A detail counts as removed in two cases. For an ordinary path, both
					// scan_path and scan_conditions must match a remove row. For the path
					// "%IMFileTrnsf%", scan_path alone decides. So a remove row for that path with
					// any conditions drops the existing entry.
					if (lstn_policy_remove.Where(j => j.Field<string>("scan_path") == item.scan_path && j.Field<string>("scan_conditions") == item.scan_conditions && j.Field<string>("scan_path")!="%IMFileTrnsf%").ToList().Count > 0 || (lstn_policy_remove.Where(j => j.Field<string>("scan_path") == item.scan_path && j.Field<string>("scan_path") == "%IMFileTrnsf%").ToList().Count > 0)) continue;
					// This uses the same two-case match as the remove test; because && binds
					// tighter than ||, the unparenthesised first half still groups as one case.
					List<DataRow> exsits_scan = lstnnAuditFileDetailAdds.Where(j => j.Field<string>("scan_path") == item.scan_path && j.Field<string>("scan_conditions") == item.scan_conditions && j.Field<string>("scan_path") != "%IMFileTrnsf%" || (j.Field<string>("scan_path") == item.scan_path && j.Field<string>("scan_path") == "%IMFileTrnsf%")).ToList();
					List<object> row = null;
					if (exsits_scan.Count > 0)
					{
						// When several added rows match, the first one supplies the values and the
						// rest are discarded. Its fields are copied unchanged, without the "N" and
						// empty-string substitutions used for new rows below.
						DataRow drAuditDetail = exsits_scan[0];
						row = new List<Object>()
						{
							Guid.NewGuid().ToString(),
							policy_key,
							drAuditDetail.Field<string>("scan_path"),
							drAuditDetail.Field<string>("include_sub_folder"),
							drAuditDetail.Field<string>("scan_conditions"),
							drAuditDetail.Field<string>("audit_action_add"),
							drAuditDetail.Field<string>("audit_action_delete"),
							drAuditDetail.Field<string>("audit_action_modify"),
							drAuditDetail.Field<string>("audit_action_rename"),
							drAuditDetail.Field<string>("audit_action_read1"),
							drAuditDetail.Field<string>("enable_data_backup"),
							drAuditDetail.Field<string>("save_file_path"),
							drAuditDetail.Field<string>("account"),
							drAuditDetail.Field<string>("password"),
							drAuditDetail.Field<string>("domain_name")
						} ;
						// Removing every matched add row keeps it from being appended again by the
						// final loop. If two existing details match the same add row, the second
						// finds nothing left and keeps its own values.
						foreach (DataRow itemDetail in exsits_scan) lstnnAuditFileDetailAdds.Remove(itemDetail);
					}
					else
					{
						// A kept existing detail defaults only audit_action_read to "N" when it is
						// null or empty; its other fields pass through as stored.
						row = new List<Object>()
						{
							Guid.NewGuid().ToString(),
							policy_key,
							item.scan_path,
							item.include_sub_folder,
							item.scan_conditions,
							item.audit_action_add,
							item.audit_action_delete,
							item.audit_action_modify,
							item.audit_action_rename,
							string.IsNullOrEmpty(item.audit_action_read)?"N":item.audit_action_read,
							item.enable_data_backup,
							item.save_file_path,
							item.account,
							item.password,
							item.domain_name
						} ;
					}
					policyInsertRows.Add(row);
				}
			}
			// Whatever additions were not merged into an existing detail are appended after the
			// kept ones, each with a fresh GUID.
			foreach (DataRow item in lstnnAuditFileDetailAdds)
			{
				// Null columns become "N" for the yes/no flags and an empty string for text
				// fields, so no DBNull reaches the insert values.
				List<object> row = new List<Object>()
				{
					Guid.NewGuid().ToString(),
					policy_key,
					item.IsNull("scan_path") ? string.Empty : item.Field<string>("scan_path"),
					item.IsNull("include_sub_folder") ? "N" : item.Field<string>("include_sub_folder"),
					item.IsNull("scan_conditions") ? string.Empty : item.Field<string>("scan_conditions"),
					item.IsNull("audit_action_add") ? "N" : item.Field<string>("audit_action_add"),
					item.IsNull("audit_action_delete") ? "N" : item.Field<string>("audit_action_delete"),
					item.IsNull("audit_action_modify") ? "N" : item.Field<string>("audit_action_modify"),
					item.IsNull("audit_action_rename") ? "N" : item.Field<string>("audit_action_rename"),
					item.IsNull("audit_action_read1") ? "N" : item.Field<string>("audit_action_read1"),
					item.IsNull("enable_data_backup") ? "N" : item.Field<string>("enable_data_backup"),
					item.IsNull("save_file_path") ? string.Empty : item.Field<string>("save_file_path"),
					item.IsNull("account") ? string.Empty : item.Field<string>("account"),
					item.IsNull("password") ? string.Empty : item.Field<string>("password"),
					item.IsNull("domain_name") ? string.Empty : item.Field<string>("domain_name")
				} ;
				policyInsertRows.Add(row);
			}
			return policyInsertRows;
		}

		/// <summary>
		/// Reads "ssids_add" as a list of DataRow; with the key absent, it returns an empty list.
		/// </summary>
		private List<policy_ssid> lstGetPolicySSIDAddRows()
		{
			List<policy_ssid> lstn_policy_ssid_add = new List<policy_ssid>();
			if (_pset.ModifyItems.ContainsKey("ssids_add"))
			{
				List<DataRow> ssids_added = _pset.ModifyItems["ssids_add"] as List<DataRow>;

				// The row column serial becomes ssid_key, the key Getpolicy_ssid_InsertRows uses
				// to match existing SSIDs.
				lstn_policy_ssid_add = ssids_added.AsEnumerable().Where(i => i["selected"].ToString() == "Y").Select(i => new policy_ssid()
				{
					ssid = i["ssid"].ToString(),
					mac = i["mac"].ToString(),
					desc = i["desc"].ToString(),
					ssid_key = i["serial"].ToString()
				}
				).ToList();
			}
			return lstn_policy_ssid_add;
		}

		/// <summary>
		/// Reads "gateways_add" the same way as the SSID helper, mapping serial to gateway_key.
		/// </summary>
		private List<policy_gateway> lstGetPolicyGatewayAddRows()
		{
			List<policy_gateway> lstn_policy_gateway_add = new List<policy_gateway>();
			if (_pset.ModifyItems.ContainsKey("gateways_add"))
			{
				List<DataRow> gateways_added = _pset.ModifyItems["gateways_add"] as List<DataRow>;

				// Field<string> yields null for a DBNull selected value, which does not equal "Y",
				// so such rows are skipped.
				lstn_policy_gateway_add = gateways_added.AsEnumerable().Where(i => i.Field<string>("selected") == "Y").Select(i => new policy_gateway()
				{
					mac = i["mac"].ToString(),
					desc = i["desc"].ToString(),
					gateway_key = i["serial"].ToString()
				}
				).ToList();
			}
			return lstn_policy_gateway_add;
		}

		/// <summary>
		/// VPN edits are stored as vpn entities rather than DataRows, so only the selected filter
		/// is applied and the objects are returned as they are.
		/// </summary>
		private List<BelbeTra.Entity.vpn> lstGetPolicyVpnAddRows()
		{
			List<BelbeTra.Entity.vpn> lstn_policy_vpn_add = new List<BelbeTra.Entity.vpn>();
			if (_pset.ModifyItems.ContainsKey("vpn_add"))
			{
				List<BelbeTra.Entity.vpn> vpns_added = _pset.ModifyItems["vpn_add"] as List<BelbeTra.Entity.vpn>;

				lstn_policy_vpn_add = vpns_added.Where(i => i.selected.Equals("Y")).ToList();
			}
			return lstn_policy_vpn_add;
		}
		/// <summary>
		/// Same mapping as lstGetPolicySSIDAddRows, but read from "ssids_remove"; only ssid_key is
		/// used by the merge.
		/// </summary>
		private List<policy_ssid> lstGetPolicySSIDRemoveRows()
		{
			List<policy_ssid> lstn_policy_ssid_remove = new List<policy_ssid>();
			if (_pset.ModifyItems.ContainsKey("ssids_remove"))
			{
				List<DataRow> ssids_removeds = _pset.ModifyItems["ssids_remove"] as List<DataRow>;

				lstn_policy_ssid_remove = ssids_removeds.AsEnumerable().Where(i => i["selected"].ToString() == "Y").Select(i => new policy_ssid()
				{
					ssid_key = i["serial"].ToString(),
					ssid = i["ssid"].ToString(),
					mac = i["mac"].ToString(),
					desc = i["desc"].ToString()
				}).ToList();
			}
			return lstn_policy_ssid_remove;
		}

		/// <summary>
		/// Reads "gateways_remove"; the merge only needs gateway_key from each entry.
		/// </summary>
		private List<policy_gateway> lstGetPolicyGatewayRemoveRows()
		{
			List<policy_gateway> lstn_policy_gateway_remove = new List<policy_gateway>();
			if (_pset.ModifyItems.ContainsKey("gateways_remove"))
			{
				List<DataRow> gateways_removeds = _pset.ModifyItems["gateways_remove"] as List<DataRow>;

				lstn_policy_gateway_remove = gateways_removeds.AsEnumerable().Where(i => i["selected"].ToString() == "Y").Select(i => new policy_gateway()
				{
					mac = i["mac"].ToString(),
					desc = i["desc"].ToString(),
					gateway_key = i["serial"].ToString()
				}).ToList();
			}
			return lstn_policy_gateway_remove;
		}

		/// <summary>
		/// Reads "vpn_remove"; the merge compares each entry's serial with existing vpn_key values.
		/// </summary>
		private List<BelbeTra.Entity.vpn> lstGetPolicyVpnRemoveRows()
		{
			List<BelbeTra.Entity.vpn> lstn_policy_vpn_remove = new List<BelbeTra.Entity.vpn>();
			if (_pset.ModifyItems.ContainsKey("vpn_remove"))
			{
				List<BelbeTra.Entity.vpn> vpns_removeds = _pset.ModifyItems["vpn_remove"] as List<BelbeTra.Entity.vpn>;

				lstn_policy_vpn_remove = vpns_removeds.Where(i => i.selected.Equals("Y")).ToList();
			}
			return lstn_policy_vpn_remove;
		}
		//单体的对应的SSID
		private List<ssid> lstGetPolicySSIDAddRowsSingleRecord()
		{
			// Unlike lstGetPolicySSIDAddRows, every row is taken regardless of its selected flag
			// and mapped to the ssid entity.
			List<ssid> lstn_ssid_add = new List<ssid>();
			if (_pset.ModifyItems.ContainsKey("ssids_add"))
			{
				List<DataRow> ssids_added = _pset.ModifyItems["ssids_add"] as List<DataRow>;

				// The Guid constructor throws FormatException unless serial holds a GUID string.
				lstn_ssid_add = ssids_added.AsEnumerable().Select(i => new ssid()
				{
					Serial = new Guid(i["serial"].ToString()),
					SSID = i["ssid"].ToString(),
					MAC = i["mac"].ToString()
				}).ToList();
			}
			return lstn_ssid_add;
		}
		private List<ssid> lstGetPolicySSIDRemoveRowsSingleRecord()
		{
			List<ssid> lstn_ssid_remove = new List<ssid>();
			if (_pset.ModifyItems.ContainsKey("ssids_remove"))
			{
				List<DataRow> ssids_removeds = _pset.ModifyItems["ssids_remove"] as List<DataRow>;
				// Every remove row is mapped; serial must parse as a GUID, just as in the add
				// variant.
				lstn_ssid_remove = ssids_removeds.AsEnumerable().Select(i => new ssid()
				{
					Serial = new Guid(i["serial"].ToString()),
					SSID = i["ssid"].ToString(),
					MAC = i["mac"].ToString()
				}).ToList();
			}
			return lstn_ssid_remove;
		}

		/// <summary>
		/// Each row holds five values: new Guid (a Guid object, not a string), policy_key, ssid,
		/// mac and ssid_key. The desc value is not included.
		/// </summary>
		private List<List<Object>> Getpolicy_ssid_InsertRows(string policy_key)
		{
			List<policy_ssid> lstn_policy_ssid_add = new List<policy_ssid>();
			List<policy_ssid> lstn_policy_ssid_remove = new List<policy_ssid>();
			List<List<object>> policyInsertRows = new List<List<object>>();

			// With a single entry, the existing SSIDs and the remove list are ignored, and only
			// selected additions are emitted.
			if (_item_keyVSPolicyKeys.Count == 1)
			{
				lstn_policy_ssid_add = this.lstGetPolicySSIDAddRows();
			}
			else
			{
				List<string> allssidkeys = new List<string>();
				lstn_policy_ssid_add = this.lstGetPolicySSIDAddRows();
				lstn_policy_ssid_remove = this.lstGetPolicySSIDRemoveRows();
				if(_pset.ModifyItems.ContainsKey("ssids_remove")) 
				{
					// The remove keys are only collected when "ssids_remove" exists; otherwise
					// allssidkeys stays empty and nothing is skipped.
					allssidkeys = lstn_policy_ssid_remove.Select(i => i.ssid_key).ToList();
				}
				foreach (policy_ssid item in _lstn_policy_ssid)
				{
					if (allssidkeys.Contains(item.ssid_key)) continue;
					// Example: existing keys A and B, added A2 (key A) and C, removed B. B is
					// skipped, A is written with A2's values and A2 is taken off the add list,
					// then C is appended, giving rows A and C.
					List<policy_ssid> exsitsSsids = lstn_policy_ssid_add.Where(j => j.ssid_key == item.ssid_key).ToList();
					List<object> row = null;
					if (exsitsSsids.Count > 0)
					{
						
						row = new List<Object>()
						{
							Guid.NewGuid(),
							policy_key,
							exsitsSsids[0].ssid,
							exsitsSsids[0].mac,
							exsitsSsids[0].ssid_key,
						};
						foreach (policy_ssid itemSsid in exsitsSsids)
						{
							lstn_policy_ssid_add.Remove(itemSsid);
						}
					}
					else
					{
						row = new List<Object>()
						{
							Guid.NewGuid(),
							policy_key,
							item.ssid,
							item.mac,
							item.ssid_key,
						};
					}
					policyInsertRows.Add(row);
				}
			}
			// Only additions that matched no kept SSID remain here; they go after the existing
			// ones.
			foreach (policy_ssid item in lstn_policy_ssid_add)
			{
				List<object> row = new List<Object>()
				{
					Guid.NewGuid(),
					policy_key,
					item.ssid,
					item.mac,
					item.ssid_key,
				};
				policyInsertRows.Add(row);
			}
			return policyInsertRows;
		}

		/// <summary>
		/// Gateway rows hold four values, policy_key, mac, desc and gateway_key, with no generated
		/// GUID, unlike the audit and SSID rows. The merge follows the same keep, replace and
		/// append steps keyed by gateway_key.
		/// </summary>
		private List<List<Object>> Getpolicy_gateway_InsertRows(string policy_key)
		{
			List<policy_gateway> lstn_policy_gateway_add = new List<policy_gateway>();
			List<policy_gateway> lstn_policy_gateway_remove = new List<policy_gateway>();
			List<List<object>> policyInsertRows = new List<List<object>>();

			if (_item_keyVSPolicyKeys.Count == 1)
			{
				lstn_policy_gateway_add = this.lstGetPolicyGatewayAddRows();
			}
			else
			{
				List<string> allgatewayKeys = new List<string>();
				lstn_policy_gateway_add = this.lstGetPolicyGatewayAddRows();
				lstn_policy_gateway_remove = this.lstGetPolicyGatewayRemoveRows();
				if (_pset.ModifyItems.ContainsKey("gateways_remove"))
				{
					allgatewayKeys = lstn_policy_gateway_remove.Select(i => i.gateway_key).ToList();
				}
				foreach (policy_gateway item in _lstn_policy_gateway)
				{
					if (allgatewayKeys.Contains(item.gateway_key)) continue;
					List<policy_gateway> exsitsSsids = lstn_policy_gateway_add.Where(j => j.gateway_key == item.gateway_key).ToList();
					List<object> row = null;
					if (exsitsSsids.Count > 0)
					{

						// The first matching added gateway supplies mac and desc; all matches are
						// then taken off the add list so they are not appended twice.
						row = new List<Object>()
						{
							policy_key,
							exsitsSsids[0].mac,
							exsitsSsids[0].desc,
							exsitsSsids[0].gateway_key,
						};
						foreach (policy_gateway itemSsid in exsitsSsids)
						{
							lstn_policy_gateway_add.Remove(itemSsid);
						}
					}
					else
					{
						row = new List<Object>()
						{
							policy_key,
							item.mac,
							item.desc,
							item.gateway_key,
						};
					}
					policyInsertRows.Add(row);
				}
			}
			foreach (policy_gateway item in lstn_policy_gateway_add)
			{
				List<object> row = new List<Object>()
				{
					policy_key,
					item.mac,
					item.desc,
					item.gateway_key
				};
				policyInsertRows.Add(row);
			}
			return policyInsertRows;

		}

		/// <summary>
		/// This returns policy_vpn objects rather than value lists, and only policy_key and vpn_key
		/// are set on each.
		/// </summary>
		private List<policy_vpn> Getpolicy_vpn_InsertRows(string policy_key)
		{
			List<BelbeTra.Entity.vpn> lstn_policy_vpn_add = new List<BelbeTra.Entity.vpn>();
			List<BelbeTra.Entity.vpn> lstn_policy_vpn_remove = new List<BelbeTra.Entity.vpn>();
			List<policy_vpn> policyVpnRows = new List<policy_vpn>();

			if (_item_keyVSPolicyKeys.Count == 1)
			{
				lstn_policy_vpn_add = this.lstGetPolicyVpnAddRows();
			}
			else
			{
				List<string> allvpnKeys = new List<string>();
				lstn_policy_vpn_add = this.lstGetPolicyVpnAddRows();
				lstn_policy_vpn_remove = this.lstGetPolicyVpnRemoveRows();
				if (_pset.ModifyItems.ContainsKey("vpn_remove"))
				{
					// Removed VPNs are identified by their serial, which the loop compares with
					// each existing vpn_key.
					allvpnKeys = lstn_policy_vpn_remove.Select(i => i.serial).ToList();
				}
				foreach (policy_vpn item in _lstn_policy_vpn)
				{
					if (allvpnKeys.Contains(item.vpn_key)) continue;
					// A re-added VPN yields the same vpn_key as the existing entry, since matching
					// is on serial equal to vpn_key. Removing it from the add list is what
					// prevents a duplicate row.
					List<BelbeTra.Entity.vpn> exsitsSsids = lstn_policy_vpn_add.Where(j => j.serial == item.vpn_key).ToList();
					BelbeTra.Entity.policy_vpn row = null;
					if (exsitsSsids.Count > 0)
					{
						row = new policy_vpn()
						{
							policy_key = policy_key,
							vpn_key = exsitsSsids[0].serial,
						};
						foreach (BelbeTra.Entity.vpn itemSsid in exsitsSsids)
						{
							lstn_policy_vpn_add.Remove(itemSsid);
						}
					}
					else
					{
						row = new policy_vpn()
						{
							policy_key = policy_key,
							vpn_key = item.vpn_key,
						};
					}
					policyVpnRows.Add(row);
				}
			}
			// The remaining selected VPNs have no existing entry, so each becomes a new policy_vpn
			// with its serial as vpn_key.
			foreach (BelbeTra.Entity.vpn item in lstn_policy_vpn_add)
			{
				BelbeTra.Entity.policy_vpn row = new policy_vpn()
				{
					policy_key = policy_key,
					vpn_key = item.serial
				};
				policyVpnRows.Add(row);
			}
			return policyVpnRows;
		}
    }
}

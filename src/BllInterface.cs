/*
 * Declares the business-layer contracts: a global-namespace IData for record objects that insert,
 * update, delete and count through a DBAdapter, and service interfaces in BelbeTra.BLL for CPU
 * performance, firewall rules, gateways, software version control and SSID data. Unqualified
 * Result binds through the alias to BelbeTraSystem.Struct.Result, while the reload and auto-set
 * members name BelbeTraLibrary.Commons.Result explicitly, so two different result types flow back
 * from the same service.
 */
using BelbeTra.Entity;
using BelbeTraLibrary;
using BelbeTraLibrary.Commons;
using BelbeTraSystem.Data;
using BelbeTraSystem.Struct;
using System.Collections.Generic;
using Result = BelbeTraSystem.Struct.Result;

public interface IData
{
    DBAdapter DBAdapter { get; }
    /// <summary>
    /// A third result type, taken from the DAO namespace, distinct from both Result types the
    /// service interfaces return.
    /// </summary>
    BelbeTra.BLL.DAO.Result result { get; }
    int Insert();
    int Update();
    int Delete();
    void setKey(string key);
    BelbeTra.BLL.DAO.Result ResultCount(string columnName, int iRow);
    int RecordCount(string Where);
}

namespace BelbeTra.BLL
{
    public interface Icpu_performanceService
    {
        /// <summary>
        /// Fully qualified because the file-level alias makes plain Result mean
        /// BelbeTraSystem.Struct.Result; this member returns the library's type instead.
        /// </summary>
        BelbeTraLibrary.Commons.Result ReloadCpuFromBelbetra();
        BelbeTraLibrary.Commons.Result CpuAutoScore();
        Result Delete(List<string> serial);
        Result Delete();
        List<Entity.Icpu_performance> GetAllList();
        Result Insert(Icpu_performance g);
        Result Insert(List<Icpu_performance> g);
        Result Update(Icpu_performance g);
    }
    public interface Ifirewall_rulesService
    {
        List<Ifirewall_rules> GetAllList();
        Result Delete(List<string> serial);
        Result Insert(Ifirewall_rules g);
        Result Update(Ifirewall_rules g);
    }
    public interface IgatewayService
    {
        Result Delete(List<string> serial);
        Result Delete();
        List<gateway> GetAllList();
        Result Insert(Igateway g);
        Result Insert(List<Igateway> g);
        Result Import(List<Igateway> g);
        Result Update(Igateway g);
    }
    public interface Isoftware_version_control
    {
        BelbeTraLibrary.Commons.Result ReloadOSFromBelbetra();
        BelbeTraLibrary.Commons.Result ReloadAntivirusFromSoftware();
        BelbeTraLibrary.Commons.Result ServicePackAutoSet();
        Result Delete(List<string> serial);
        Result Delete();
        List<Entity.Isoftware_version_control> GetAllList(string type);
        Result Insert(Icpu_performance g);
        Result Insert(List<Icpu_performance> g);
        Result Update(Entity.Isoftware_version_control g);
        Result SetServicePack(List<string> lstSerial, string sp);
        /// <summary>
        /// Element types are nested in a software_version_control class, so callers get those
        /// nested shapes rather than entity objects.
        /// </summary>
        List<software_version_control.osinfo> GetDiscAllSP();
        List<software_version_control.Antivirusinfo> GetDiscAllAntivirus();
    }

    public interface IssidService
    {
        Result Delete(List<string> serial);
        List<ssid> GetAllList();
        Result Insert(Issid g);
        Result Update(Issid g);
        Result Import(List<Issid> lst);
    }
}

namespace BelbeTra.Entity
{
    /// <summary>
    /// The typed tables of BelbeTra.BLL.DAO.DataSet1 under the name some services take them by.
    /// The two tables below are thin names of their own only because virtual_software_licenseService
    /// takes them in an overload beside the one that takes the DAO tables.
    /// </summary>
    public class DataSet1 : BelbeTra.BLL.DAO.DataSet1
    {
        public class virtual_software_licenseDataTable : BelbeTra.BLL.DAO.DataSet1.virtual_software_licenseDataTable { }

        public class virtual_software_preassignDataTable : BelbeTra.BLL.DAO.DataSet1.virtual_software_preassignDataTable { }
    }
}

// Other names of the data contract of the table gateways (the global IData of src/BllInterface.cs):
// a gateway that implements one of them implements IData itself.
namespace BelbeTra.BLL
{
    public interface IData : global::IData
    {
    }
}

namespace BelbeTra.BLL.DAO
{
    public interface IData : global::IData
    {
    }
}

namespace BelbeTra.DBDAL.IDAO
{
    public interface IData : global::IData
    {
    }
}

namespace BelbeTraSystem.Data
{
    public interface IData : global::IData
    {
    }
}

namespace BelbeTraLibrary.Data
{
    /// <summary>
    /// The data contract as the record classes (one row's fields, no database work) name it; they
    /// carry none of the gateway members.
    /// </summary>
    public interface IData
    {
    }
}

namespace BelbeTra.Entity
{
    public class exception_folder
    {
        public string ExceptionFolderKey { get; set; }
        public string ExceptionType { get; set; }
        public string ExceptionItemType { get; set; }
        public string FolderPath { get; set; }
    }
}

namespace BelbeTra.Entity
{
    public class exception_folder
    {
        public string ExceptionFolderKey { get; set; }
        public int ExceptionType { get; set; }
        public int ExceptionItemType { get; set; }
        public string FolderPath { get; set; }
    }
}

namespace DRARITEC.Generic
{
    public static class PathUtils
    {
        /// <summary>
        /// Joins two resource paths with '/', the separator Resources.Load expects on every
        /// platform. An empty part gives the other part unchanged: ("GUI", "Main_HD") gives
        /// "GUI/Main_HD".
        /// </summary>
        public static string Combine(string path1, string path2)
        {
            if (string.IsNullOrEmpty(path1))
            {
                return path2;
            }
            if (string.IsNullOrEmpty(path2))
            {
                return path1;
            }

            return path1.TrimEnd('/') + "/" + path2.TrimStart('/');
        }
    }
}

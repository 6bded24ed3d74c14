/*
 * Generic page of results with its paging counters.
 */
using System.Collections.Generic;

namespace SyvoZa.DataAccess.Models
{
    public class PaginacionModel<T>
    {
        public List<T> Collection { set; get; }
        public int? TotalCount { set; get; }
        public int NumberOfPages { set; get; }
        public int Page { set; get; }
        public int PageSize { set; get; }

        /// <summary>
        /// TotalCount starts null so an uncounted total differs from zero; NumberOfPages is never
        /// computed here, so 25 items at size 10 need 3 set by the caller.
        /// </summary>
        public PaginacionModel()
        {
            TotalCount = null;
            NumberOfPages = 0;
            Page = 0;
            Collection = new List<T>();
            PageSize = 10;
        }
    }
}

/*
 * Base class that gives every derived record a STDDATE string.
 */
namespace Braledor.Api.Model
{
    public class Entity
    {
        /// <summary>
        /// 측정일
        /// </summary>
        public string STDDATE { get; set; }
    }
}

/*
 * Plain data shapes for the result of creating objects, with an overall success flag and one entry
 * per created object.
 */
namespace RenreRio.Sync.Adapters.Dto.CreatedObjectsDto
{
    public class CreatedobjectDto
    {
        public int id { get; set; }
        public string name { get; set; }
        public string objectUrl { get; set; }
        public bool isRouteTask { get; set; }
        /// <summary>
        /// Each entry has its own success flag, separate from the overall flag below; nothing here
        /// keeps the two consistent.
        /// </summary>
        public bool isSuccess { get; set; }
    }

    public class CreatedObjectsDto
    {
        public bool isSuccess { get; set; }
        public CreatedobjectDto[] createdObjects { get; set; }
    }
}

/*
 * Response envelope; the payload sits in DataContext, default until set.
 */
namespace BelteLin.RPC.Model
{
    /// <summary>接口响应</summary>
    public class ResponseModel<T>
    {
        public T DataContext { get; set; } = default!;
    }
}

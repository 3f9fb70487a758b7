// Stands in for the Windows Runtime on machines that have none.
namespace Windows.Foundation
{
    public interface IAsyncOperation<TResult>
    {
    }
}

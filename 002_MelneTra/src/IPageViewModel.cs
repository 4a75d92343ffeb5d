/*
 * Gives each page's view model a Name that tells the pages apart.
 */
namespace MelneTra
{
    public interface IPageViewModel
    {
        string Name { get; }
    }
}

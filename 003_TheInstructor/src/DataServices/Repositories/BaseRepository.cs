/*
 * An abstract base for repositories that adds no members of its own.
 */
namespace DataServices.Repositories
{
    public abstract class BaseRepository
    {
    }
}

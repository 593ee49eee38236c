using System.Linq.Expressions;
using SQLite;
using TheInstructor.DataServices.Repositories.Interfaces;

namespace TheInstructor.DataServices.Repositories;
public class Repository<T> : IRepository<T> where T : class, new()
{
    /// <summary>
    /// The connection is taken in the constructor, before any Init has run.
    /// </summary>
    private readonly SQLiteAsyncConnection? connection;

    public Repository()
    {
        // Every repository shares the one static connection from SQLiteHelper.
        this.connection = SQLiteHelper.GetConnection();
    }

    /// <summary>
    /// This inits our Database connection. If our table exists it checks is schema has changed and make Changes.
    /// </summary>
    public static async Task Init()
    {
        // This runs on every call below, so schema creation and updates happen before each query,
        // even on a repository that has already been used.
        await SQLiteHelper.Init();
    }

    /// <summary>
    /// Returns query form our table. Enables users to perform custom queries
    /// </summary>
    public AsyncTableQuery<T> AsQueryable()
    {
        // Unlike the other methods, this does not call Init first, so the table may not exist yet
        // on first use.
        return connection.Table<T>();
    }


    /// <summary>
    /// Get a list of our type query from our database
    /// </summary>
    public async Task<List<T>> GetItems(Expression<Func<T, bool>> predicate)
    {
        await Init();
        return await connection.Table<T>().Where(predicate).ToListAsync();
    }

    /// <summary>
    /// Performs FetchAll query for our database Type
    /// </summary>
    /// <returns>List<T></returns>
    public async Task<List<T>> GetMany()
    {
        await Init();
        return await connection.Table<T>().ToListAsync();
    }

    /// <summary>
    /// Get Many Items Query with Predicate and OrderByPredicate
    /// </summary>
    public async Task<List<T>> GetMany<TValue>(Expression<Func<T, bool>>? predicate = null, Expression<Func<T, TValue>>? orderBy = null)
    {
        // A null predicate returns every row, and a null orderBy leaves the order to SQLite.
        await Init();
        var query = connection.Table<T>();
        if (predicate != null) {
            query = query.Where(predicate);
        }
        if (orderBy != null) {
            query = query.OrderBy(orderBy);
        }
        return await query.ToListAsync();
    }

    /// <summary>
    /// Get By Id query
    /// </summary>
    public async Task<T?> Get(int id)
    {
        await Init();
        // The lookup is by the mapped primary key, and the result is null when no row has that id.
        return await connection.FindAsync<T>(id);
    }

    /// <summary>
    /// Get Item with predicate
    /// </summary>
    public async Task<T> Get(Expression<Func<T, bool>> predicate)
    {
        await Init();
        // The result is null when no row matches, even though the signature is not nullable.
        return await connection.FindAsync(predicate);
    }


    /// <summary>
    /// This is our database insert query
    /// </summary>
    public async Task<int> Insert(T entity)
    {
        await Init();
        // On an AutoIncrement key, the new Id is written back to the entity; the return value is
        // the number of rows inserted.
        return await connection.InsertAsync(entity);
    }


    /// <summary>
    /// This is our database update query
    /// </summary>
    public async Task<int> Update(T entity)
    {
        await Init();
        // Rows are matched on the primary key, so an entity whose Id has no row updates nothing
        // and returns 0.
        return await connection.UpdateAsync(entity);
    }


    /// <summary>
    /// This is our database delete query
    /// </summary>
    public async Task<int> Delete(T entity)
    {
        await Init();
        return await connection.DeleteAsync(entity);
    }



}

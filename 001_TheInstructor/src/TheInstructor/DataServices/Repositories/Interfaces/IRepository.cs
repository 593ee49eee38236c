/*
 * Generic data-access contract for any SQLite row type that has a parameterless constructor. It
 * offers lookups by id or by predicate, filtered and ordered lists, a raw table query, and insert,
 * update and delete calls that return row counts.
 */
using System.Linq.Expressions;
using SQLite;

namespace TheInstructor.DataServices.Repositories.Interfaces;
public interface IRepository<T> where T : class, new()
{
    Task<List<T>> GetMany();
    Task<T?> Get(int id);
    Task<List<T>> GetMany<TValue>(Expression<Func<T, bool>>? predicate = null, Expression<Func<T, TValue>>? orderBy = null);
    Task<T> Get(Expression<Func<T, bool>> predicate);
    AsyncTableQuery<T> AsQueryable();
    Task<int> Insert(T entity);
    Task<int> Update(T entity);
    Task<int> Delete(T entity);
    Task<List<T>> GetItems(Expression<Func<T, bool>> predicate);


}

/*
 * Hands out reusable objects: it returns the first stored object the validator accepts, or else
 * generates, stores and returns a new one, so the pool only grows.
 */
using System.Collections.Generic;

public class ObjectPool<T> where T : class
{
    #region Private variables
    private List<T> m_Pool;
    private Validation<T> m_Validator;
    private Generator<T> m_ObjectGenerator;
    #endregion
    #region Public methods
    public ObjectPool(Validation<T> inValidator, Generator<T> inGenerator)
    {
        m_Validator = inValidator;
        m_ObjectGenerator = inGenerator;
        m_Pool = new List<T>();
    }
    public T Get()
    {
        foreach (T obj in m_Pool)
        {
            // Nothing marks the returned object as taken, so the validator alone decides which
            // stored objects are free.
            if (m_Validator(obj))
            {
                return obj;
            }
        }
        T new_object = m_ObjectGenerator();
        m_Pool.Add(new_object);
        return new_object;
    }
    #endregion
}

/*
 * Delegate shapes: Generator makes a new T, and Validation returns a yes-or-no check on a T.
 */
using UnityEngine;

public delegate T Generator<T>();
public delegate bool Validation<T>(T arg);

/*
 * Exposes a grabber's Rigidbody2D; PlayerController implements it and passes itself to the grab
 * hooks.
 */
using UnityEngine;

public interface IGrabber
{
    Rigidbody2D RigidbodyComponent {get;}
}

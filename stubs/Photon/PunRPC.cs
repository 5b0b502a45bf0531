// Stand-in for Photon PUN classic 1.x: the mark of a method that RPCs may call. PhotonView.RPC
// finds methods by name; the mark is kept only so receivers can be written as with PUN.
using System;

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute {
}

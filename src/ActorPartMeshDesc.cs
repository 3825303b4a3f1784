using System;

/// <summary>
/// A mesh part of an actor that is loaded apart from its skeleton. The avatar meshes of this
/// client carry their parts in the skeleton, so ActorDesc.allParts is left empty.
/// </summary>
[Serializable]
public class ActorPartMeshDesc
{
}

namespace QUALARA {
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// GameObject and Transform helpers: find by path, create, destroy, walk a hierarchy, load
/// prefabs and asset bundles from Resources.
/// </summary>
public static class GO_QUALARA {
	public class Delegate {
		// Called for each node of a traversal; false ends it
		public delegate bool D_Node_TF(		Transform p_tf );
		public delegate bool D_Node_TF_UD(	Transform p_tf, object p_ud );
	}

	//-------------------------------------------------------------------
	/// <summary>
	/// Absolute path such as "/Stage/Cars"; a trailing "/" is allowed. Null when not found.
	/// The top object must be active; objects below it are found even when inactive (speed
	/// lines that start hidden, for one).
	/// </summary>
	public static Transform Find( string p_path ){
		string[]	ary		= p_path.Trim( '/' ).Split( new char[]{ '/' }, 2 );
		GameObject	root	= GameObject.Find( "/" + ary[ 0 ] );
		if( null == root ){
			return null;
		}
		return 1 == ary.Length ? root.transform : root.transform.Find( ary[ 1 ] );
	}
	public static GameObject Find_GO( string p_path ){
		Transform	tf	= Find( p_path );
		return null == tf ? null : tf.gameObject;
	}

	// An empty object under the parent (null: the scene root) with an identity local pose
	public static Transform New( string p_name, Transform p_parent ){
		Transform	tf	= new GameObject( p_name ).transform;
		tf.parent			= p_parent;
		tf.localPosition	= Vector3.zero;
		tf.localRotation	= Quaternion.identity;
		tf.localScale		= Vector3.one;
		return tf;
	}

	//-------------------------------------------------------------------
	// A component (such as a Collider) is removed from its object; a GameObject is destroyed
	public static void Destroy( Object p_obj ){
		Object.Destroy( p_obj );
	}
	// Destroys the transform's GameObject
	public static void Destroy( Transform p_tf ){
		Object.Destroy( p_tf.gameObject );
	}
	public static void destroyChildren( Transform p_tf ){
		List<Transform>	list	= new List<Transform>();
		foreach( Transform c in p_tf ){
			list.Add( c );
		}
		foreach( Transform c in list ){
			Destroy( c );
		}
	}

	//-------------------------------------------------------------------
	/// <summary>
	/// Depth first, the root itself first. A callback that returns false ends the traversal;
	/// the result is then false.
	/// </summary>
	public static bool Traversal_TF( Transform p_tf, Delegate.D_Node_TF p_cb ){
		if( !p_cb( p_tf ) ){
			return false;
		}
		foreach( Transform c in p_tf ){
			if( !Traversal_TF( c, p_cb ) ){
				return false;
			}
		}
		return true;
	}
	public static bool Traversal_TF( Transform p_tf, Delegate.D_Node_TF_UD p_cb, object p_ud ){
		if( !p_cb( p_tf, p_ud ) ){
			return false;
		}
		foreach( Transform c in p_tf ){
			if( !Traversal_TF( c, p_cb, p_ud ) ){
				return false;
			}
		}
		return true;
	}

	//-------------------------------------------------------------------
	// The MeshFilter's mesh, or null
	public static Mesh getMesh( Transform p_tf ){
		MeshFilter			mf	= p_tf.GetComponent<MeshFilter>();
		return null == mf ? null : mf.mesh;
	}
	// The SkinnedMeshRenderer's shared mesh, or null
	public static Mesh getSkinnedMesh( Transform p_tf ){
		SkinnedMeshRenderer	smr	= p_tf.GetComponent<SkinnedMeshRenderer>();
		return null == smr ? null : smr.sharedMesh;
	}

	//-------------------------------------------------------------------
	/// <summary>
	/// A new instance of the Resources prefab p_dir + p_name, owned by the caller; null when the
	/// prefab is missing.
	/// </summary>
	public static Transform Load_fromPrefab( string p_dir, string p_name ){
		GameObject	prefab	= Resources.Load<GameObject>( p_dir + p_name );
		if( null == prefab ){
			return null;
		}
		return ( (GameObject)Object.Instantiate( prefab ) ).transform;
	}
	/// <summary>
	/// Opens the Resources asset bundle at p_path into p_ab unless p_ab already holds one, and
	/// returns a new instance of its main asset; null when the bundle is missing.
	/// </summary>
	public static GameObject LoadAB_fromResources( string p_path, ref AssetBundle p_ab ){
		if( null == p_ab ){
			p_ab	= Resources.Load( p_path ) as AssetBundle;
		}
		if( null == p_ab || null == p_ab.mainAsset ){
			return null;
		}
		return (GameObject)Object.Instantiate( p_ab.mainAsset );
	}
}
}

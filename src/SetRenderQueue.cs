using UnityEngine;
 
public class SetRenderQueue : MonoBehaviour {
	// you can choose from the editor the value of the Renderqueue
	public int  renderQueue  =  3000 ;
 
	// variable to store the new material with the correct render queue
	private  Material mMat;
 
	void  Start () {
 
		Renderer ren = renderer;
 
		if( ren == null ) {
			ParticleSystem ps = GetComponent<ParticleSystem>();
			if( ps != null )
				ren = ps.renderer;
		}
	
 
		if( ren != null ) {
			// Copies the shared material so the render queue change affects only this renderer,
			// not every object sharing that asset.
			mMat = new Material( ren.sharedMaterial );
 
			mMat.renderQueue = renderQueue;
			ren.material = mMat;
		}
 
	}
 
	void OnDestroy()
	{
		// The copied material is owned here and Unity does not free it with the object, so it is
		// destroyed explicitly.
		if( mMat != null )
			Destroy( mMat );
	}
}

/*
 * On start, this swaps the FadeCamera singleton's texture and mask texture when they are assigned,
 * then fades in over fadeoutTime seconds. The fade's callback removes this component, and on
 * destroy it drops its texture references and asks Unity to unload assets that are no longer
 * referenced.
 */
using UnityEngine;

/// <summary>
/// デモシーン用のフェード開始スクリプト
/// </summary>
public class FadeCameaCalled : MonoBehaviour
{
    public Texture2D texture;
    public Texture2D maskTexture;
    [Range(1, 5)]
    public float fadeoutTime = 1;

    void Start()
    {
        var f = SingletonMonoBehaviour<FadeCamera>.Instance;
        if (this.texture != null)
        {
            // テクスチャの差替え
            f.UpdateTexture(this.texture);
        }
        if (this.maskTexture != null)
        {
            // マスクテクスチャの差替えテスト
            f.UpdateMaskTexture(this.maskTexture);
        }
        // フェードインを指定秒で、ラムダ式でフェードのコールバックを設定
        SingletonMonoBehaviour<FadeCamera>.Instance.FadeIn(this.fadeoutTime, () =>
        {
            // Destroys only this component, not its GameObject, which then runs OnDestroy below.
            Destroy(this);
        });
    }

    void OnDestroy()
    {
        // The references are cleared before UnloadUnusedAssets so that these textures no longer
        // count as used.
        this.maskTexture = null;
        this.texture = null;
        Resources.UnloadUnusedAssets();
    }
}

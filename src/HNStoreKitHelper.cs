#if !UNITY_EDITOR && UNITY_IPHONE


public class HNStoreKitHelper : HNShopBaseHelper
{

}
#endif

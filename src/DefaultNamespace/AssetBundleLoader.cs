/*
 * Loads one Addressables asset of type T from the key in assetAddress. It starts a download-size
 * query and the asset load together; the load does not wait for the size. When the size query
 * finishes, its result goes into size and its handle is released. When the load completes
 * successfully it reaches Finished.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace DefaultNamespace
{
    public class AssetBundleLoader<T>
    {
        public string assetAddress = "";
        private AsyncOperationHandle<T> _operationHandle;
        private long size;

        private async Task DownLoad()
        {
            AsyncOperationHandle<long> sizeAsync = Addressables.GetDownloadSizeAsync(assetAddress);
            sizeAsync.Completed += (AsyncOperationHandle<long> handle) =>
            {
                size = sizeAsync.Result;
                Addressables.Release(sizeAsync);
            };

            // The load handle is kept in _operationHandle and is not released here.
            _operationHandle = Addressables.LoadAssetAsync<T>(assetAddress);
            _operationHandle.Completed += (AsyncOperationHandle<T> handle) => { OnDownloaded(handle); };
        }

        private async void OnDownloaded(AsyncOperationHandle<T> op)
        {
            // Only a finished, succeeded load reaches Finished; a failed load returns without any
            // signal.
            if (op.IsDone && op.Status == AsyncOperationStatus.Succeeded)
            {
                Finished();
            }
        }

        private void Finished()
        {
            // 全部下载完成
        }
    }
}

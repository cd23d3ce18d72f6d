/*
 * Keeps a list of ShowHide members so that showing one hides the others through HideContinue,
 * which leaves hidden members alone; each ShowHide reports its Show calls here. Add skips
 * duplicates and dale removes a member.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace RenvaDex.Game
{
    public class ShowHideGroup:MonoBehaviour
    {
        public List<ShowHide> showHides = new List<ShowHide>();

        /// <summary>
        /// The member last shown through Show; cleared when that member is toggled off or when
        /// AllHide runs.
        /// </summary>
        private ShowHide oldShow;

        public bool isAllHide;

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="show"></param>
        public void Add(ShowHide show)
        {
            if (!showHides.Contains(show))
            {
                showHides.Add(show);
            }
        }

        /// <summary>
        /// 其中一个显示
        /// </summary>
        /// <param name="show"></param>
        public void Show(ShowHide show)
        {
            //切换为统一方法
            if (oldShow==show&&!isAllHide)
            {
                // A second Show for the same member while isAllHide is false hides that member
                // instead of the others.
                oldShow.HideContinue();
                oldShow = null;
                return;
            }

            oldShow = show;
            if (showHides.Count==0)
            {
                return;
            }

            for (int i = 0; i < showHides.Count; i++)
            {
                if (showHides[i]!=show)
                {
                    showHides[i].HideContinue();
                }
            }
        }

        /// <summary>
        /// 全部隐藏
        /// </summary>
        public void AllHide()
        {
            for (int i = 0; i < showHides.Count; i++)
            {
                showHides[i].HideContinue();
            }

            oldShow = null;
        }

        public void dale(ShowHide showHide)
        {
            if (showHides.Contains(showHide))
            {
                showHides.Remove(showHide);
            }
        }
    }
}

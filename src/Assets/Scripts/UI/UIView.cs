/*
 * Seven Cover-prefixed values, then six OverView ones; CoverViewCover, being zero, is the default.
 */
using UnityEngine;

//当前显示的界面
public enum UIView
{
	CoverViewCover,
	CoverViewStore,
	CoverViewRank,
	CoverViewReqCoin,
	CoverViewFb,
	CoverViewFbLoading,
	CoverDiscountView,
	OverViewIfo,
	OverViewStore,
	OverViewRank,
	OverViewReqCoin,
	OverViewFb,
	OverViewFbLoading
}

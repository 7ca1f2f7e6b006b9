/*
 * Animates a sash's leaves by sliding each leaf's attached object along its local X axis to the
 * leaf's EndP1M.x and back to its P1M.x, with one second per move. The method branches first on
 * the sash type, then on the sash's Count, then on an exact match of the whole _pathWayType
 * string. A few cases hand the sash to DoSashTweenMove or DoSpecialSashTweenMove, and the rest
 * build their own chain inline. Inline chains sort the element list by the leaf's PathWay, then by
 * P1M.x, and pick leaves by their position in that sorted list. Steps are linked through DOTween
 * OnComplete callbacks, so the call returns after creating the first tweens and the rest unfolds
 * over later frames.
 */
using strange.extensions.command.impl;
using Assets.Scripts.Models;
using DG.Tweening;
using Assets.Scripts.Comm;
using UnityEngine;
using System.Linq;
using Assets.Scripts.Views;
using System;
using Assets.Scripts.Extension;


namespace Assets.Scripts.Controllers
{
	public partial class Cmd_Draw_DoAniamtion : Command
	{		
		/// <summary>
		/// Picks and starts the movement for one sash and returns without waiting for it to finish.
		/// Preconditions follow from the code. _baseSash and its _pathWayType are dereferenced at
		/// once, so a null sash or null string throws before any branch runs. Every inline case
		/// casts each element's _sashLeaf to SashLeaf, which throws InvalidCastException for any
		/// other leaf type. Each AttachObject must have a transform to tween. A type, Count or
		/// string that no branch names starts nothing, and only the log lines run.
		/// </summary>
		void	DoPlayAnimation(BaseSash _baseSash)
		{
            // This log runs for every sash before any branch is taken. The code therefore shows up
            // in the console even when the combination then matches nothing and no leaf moves.
            Debug.Log("Code:" + _baseSash._pathWayType);

			//玻璃框大类型
			if(_baseSash.sashType == SashType.GlassSash)
			{
				// Splitting on '-' gives one token per segment, for example "00-11-20-320" becomes
				// the four tokens "00", "11", "20" and "320".
				var result  = _baseSash._pathWayType.Split('-').ToList();

				// Only two-character tokens are kept, so three-character segments drop out. For
				// "00-11-20-320" three tokens remain and the next line prints Count:3. This
				// filtered list only feeds that log. The branches below test _baseSash.Count and
				// compare the full, unsplit string.
				result = result.Where(x =>x.Length == 2).ToList();
				Debug.Log("Count:" + result.Count);

				// The group is chosen by the sash's own Count, not by the token count logged
				// above. A string is only compared inside the group that matches Count. The same
				// text under a different Count falls to that group's default, or to nothing in the
				// Count-4 group, which has no default.
				if(_baseSash.Count == 2)
				{
					// Each of these two exact strings goes to the shared routine with 2. Matching
					// is ordinal and case-sensitive, so extra spaces or a trailing segment miss
					// this test.
					if(_baseSash._pathWayType == "00-11" || _baseSash._pathWayType == "01-10")
					{
						// The second argument is the only thing that separates this call from the
						// Count-2 fallback below, which passes 3.
						DoSashTweenMove(_baseSash,2);
					}
					else if(_baseSash._pathWayType == "00-11-201" || _baseSash._pathWayType == "01-10-200")
					{
						// These two strings add a three-character segment to the pair above. They
						// take DoSpecialSashTweenMove, which receives only the sash and no number.
						DoSpecialSashTweenMove(_baseSash);
					}
					else
					{
						// Every other Count-2 string lands here and passes 3, not the 2 used for
						// the two plain strings above.
						DoSashTweenMove(_baseSash,3);
					}					
				}
				else if(_baseSash.Count == 3)
				{
					// These two exact strings use the shared routine with 3, the same call as this
					// group's fallback at the end. Listing them first means they skip every inline
					// comparison below.
					if(_baseSash._pathWayType == "00-11-22" || _baseSash._pathWayType == "02-11-20")
					{
						// This is the same call the default branch of this group makes.
						DoSashTweenMove(_baseSash,3);
					}					
					else if(_baseSash._pathWayType == "00-10-21")
					{
						// This sort is repeated in every inline case. OrderBy by the leaf's
						// PathWay is stable, and ThenBy breaks ties by P1M.x in ascending order.
						// For example, three leaves with equal PathWay at P1M.x 2, -1 and 0.5 come
						// out as -1, 0.5 and 2. ToList builds a new list that the lambdas below
						// capture, so reordering _sashElementList later does not change this
						// chain. This case reads indices up to 2. Deeper indices are evaluated
						// only when their callback runs, so a short list fails partway through the
						// movement.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Sequence for this string: element 0 goes out and back, then element 2
						// goes out and is held, element 1 goes out and back, and finally element 2
						// returns. That is six one-second steps, about six seconds in total. Each
						// DOLocalMoveX changes only localPosition.x, so Y and Z stay as they are.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{							
							// This step starts only when element 0 has reached EndP1M.x. Moving it
							// back here completes element 0's trip before any other leaf moves.
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{							
									// Element 2 is sent out before element 1 and comes back last.
									// It stays at its EndP1M.x for the whole of element 1's trip.
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
									{							
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
										{							
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{							
												// The final callback is empty, so the chain simply
												// stops. Every element that moved out has also moved
												// back, so all three end at P1M.x.
												DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1).OnComplete(()=>
												{							
													
												});
											});		
										});		
									});		
								});		
						});
					}					
					else if(_baseSash._pathWayType == "00-11-20")
					{
						// This is the same sort as in the cases above, rebuilt as this branch's
						// own local list. At least three elements are needed.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// This is a plain sequence: each element goes out and back before the next
						// one starts, in sorted order 0, 1, 2. That gives six steps, about six
						// seconds.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{							
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{							
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
									{							
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
										{							
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
											{							
												DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1).OnComplete(()=>
												{							
													
												});
											});		
										});		
									});		
								});		
						});
					}
					else if(_baseSash._pathWayType == "00-11-20-320")
					{
						// Four entries are needed here, because index 3 is read in the seventh
						// step.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Elements 0 to 3 each go out and back in turn. That is eight chained
						// steps, about eight seconds, with only one leaf in motion at any time.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{							
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{							
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
									{							
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
										{							
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
											{							
												DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1).OnComplete(()=>
												{							
													// Index 3 is first read here, about six seconds
													// after the call. A three-element list plays six
													// steps and then throws at this point.
													DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
													{							
														DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
														{							
															
														});	
													});	
													
												});
											});		
										});		
									});		
								});		
						});			

					}
					else if(_baseSash._pathWayType == "00-11-20-320-422")
					{
						// Five entries are needed here, for indices 0 to 4.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Elements 0 to 4 each go out and back in sorted order. That is ten steps,
						// roughly ten seconds.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{							
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{							
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
									{							
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
										{							
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
											{							
												DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1).OnComplete(()=>
												{							
													DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
													{							
														DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
														{							
															// Index 4 is evaluated only when this callback
															// fires, about eight seconds in.
															DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[4]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[4]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
															{							
																DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[4]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[4]._sashLeaf).P1M.x, 1).OnComplete(()=>
																{							
																	
																});		
															});														
														});	
													});	
													
												});
											});		
										});		
									});		
								});		
						});			

					}			
					else if(_baseSash._pathWayType == "00-11-21")
					{
						// Three entries are needed here. The order below nests element 1's trip
						// inside element 0's.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Element 0 goes out and is held there while element 1 goes out and back.
						// Element 0 then returns, and last element 2 goes out and back. That is
						// six steps.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{							
							// This chains from element 0's outward move, not from a return, so
							// both elements are out at the same moment.
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
							{	
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
								{	
									// Element 0 returns only after element 1 is back at its P1M.x.
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1).OnComplete(()=>
									{										
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
										{					
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{
												
											});		
										});		
									});		
								});		
							});		
						});
					}
					else if(_baseSash._pathWayType == "00-11-21-320")
					{
						// Four entries are needed here.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Element 0 makes a full trip first. Element 1 then goes out and is held
						// while element 2 goes out and back. Element 1 then returns, and element 3
						// makes a full trip. That is eight steps.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{							
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									// Element 2 starts while element 1 is still at EndP1M.x, so
									// both are out together at this point.
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
									{					
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1).OnComplete(()=>
										{							
											// Element 1's return waits for element 2 to come back
											// first.
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{
												DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
												{					
													DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
													{
													});		
												});		
											});		
										});		
									});		
								});		
							});		
						});
					}
					else if(_baseSash._pathWayType == "00-11-22-302")
					{
						// Four entries are needed here, and the chain below is purely sequential.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Elements 0 to 3 each go out and back, one after another. That is eight
						// steps.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{							
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
									{
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
										{					
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{							
												DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
												{
													DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
													{
													});		
												});		
											});		
										});		
									});		
								});		
							});		
						});
					}
					else if(_baseSash._pathWayType == "00-11-22-302-420")
					{
						// Five entries are needed here.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Elements 0 to 4 go out and back strictly in turn. That is ten one-second
						// steps.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{							
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
									{
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
										{					
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{							
												DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
												{
													DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
													{
														DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[4]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[4]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
														{
															DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[4]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[4]._sashLeaf).P1M.x, 1).OnComplete(()=>
															{
															});		
														});		
													});		
												});		
											});		
										});		
									});		
								});		
							});		
						});
					}
					else if(_baseSash._pathWayType == "00-11-22-320")
					{
						// Four entries are needed here.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Elements 0 to 3 go out and back strictly in turn. That is eight steps.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{							
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
									{
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
										{					
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{							
												DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
												{
													DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
													{
													});		
												});		
											});		
										});		
									});		
								});		
							});		
						});
					}
					else if(_baseSash._pathWayType == "00-11-22-340-431")
					{
						// Five entries are needed here.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Elements 0 to 4 go out and back strictly in sorted order. That is ten
						// steps.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{							
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
									{
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
										{					
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{							
												DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
												{
													DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
													{
														DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[4]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[4]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
														{
															DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[4]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[4]._sashLeaf).P1M.x, 1).OnComplete(()=>
															{
															});		
														});		
													});		
												});		
											});		
										});		
									});		
								});		
							});		
						});
					}
					else if(_baseSash._pathWayType == "01-10-20")
					{
						// Three entries are needed here.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Element 0 makes a full trip. Element 1 then goes out and stays while
						// element 2 goes out and back, and element 1 returns last. That is six
						// steps.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{							
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									// This step chains directly from element 1's outward move, so
									// elements 1 and 2 are out together.
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
									{					
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1).OnComplete(()=>
										{							
											// Element 1 comes back only after element 2 has
											// returned.
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{
											});		
										});		
									});		
								});		
							});		
						});
					}
					else if(_baseSash._pathWayType == "01-10-21")
					{
						// Three entries are needed here.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Elements 0, 1 and 2 each go out and back in turn. That is six steps.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{							
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
									{
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
										{					
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{							
											});		
										});		
									});		
								});		
							});		
						});
					}
					else if(_baseSash._pathWayType == "01-10-21-320")
					{
						// Four entries are needed here.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Elements 0 to 3 make full trips one after another. That is eight steps.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{							
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
									{
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
										{					
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{							
												DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
												{
													DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
													{
													});		
												});		
											});		
										});		
									});		
								});		
							});		
						});
					}
					else if(_baseSash._pathWayType == "01-10-21-320-422")
					{
						// Five entries are needed here.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Elements 0 to 4 make full trips one after another. That is ten steps.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{							
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
									{
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
										{					
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{							
												DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
												{
													DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
													{
														DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[4]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[4]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
														{
															DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[4]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[4]._sashLeaf).P1M.x, 1).OnComplete(()=>
															{
															});		
														});		
													});		
												});		
											});		
										});		
									});		
								});		
							});		
						});
					}
					else if(_baseSash._pathWayType == "01-10-21-321")
					{
						// Four entries are needed here.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Elements 0 to 3 make full trips strictly in order.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{							
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
									{
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
										{					
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{							
												DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
												{
													DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
													{
													});		
												});		
											});		
										});		
									});		
								});		
							});		
						});
					}
					else if(_baseSash._pathWayType == "01-10-21-322")
					{
						// Four entries are needed here.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Elements 0 to 3 make full trips strictly in order.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{							
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
									{
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
										{					
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{							
												DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
												{
													DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
													{
													});		
												});		
											});		
										});		
									});		
								});		
							});		
						});
					}
					else if(_baseSash._pathWayType == "01-11-20-322")
					{
						// Four entries are needed here.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Element 0 makes a full trip. Element 2 then goes out and is held while
						// element 1 goes out and back. Element 2 returns, and element 3 makes a
						// full trip. That is eight steps.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{							
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								// Index 2 moves before index 1 here, so the sorted order is not
								// the movement order in this case.
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
									{
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
										{
											// Element 2 returns only after element 1 is back.
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{					
												DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
												{
													DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
													{
													});		
												});		
											});		
										});		
									});		
								});		
							});		
						});
					}
					else if(_baseSash._pathWayType == "01-11-22-302")
					{
						// Four entries are needed here, and the order below matches the previous
						// case step for step.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Element 0 makes a full trip. Element 2 goes out and is held while
						// element 1 makes a full trip. Element 2 then returns, and element 3 makes
						// a full trip.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{							
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
									{
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
										{
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{					
												DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
												{
													DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
													{
													});		
												});		
											});		
										});		
									});		
								});		
							});		
						});
					}
					else if(_baseSash._pathWayType == "01-12-21-300")
					{
						// Four entries are needed here.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Elements 0 to 3 make full trips strictly in order.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{							
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
									{
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
										{					
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{							
												DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
												{
													DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
													{
													});		
												});		
											});		
										});		
									});		
								});		
							});		
						});
					}
					else if(_baseSash._pathWayType == "01-12-21-301")
					{
						// Four entries are needed here.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Elements 0 to 3 make full trips strictly in order.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{							
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
									{
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
										{					
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{							
												DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
												{
													DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
													{
													});		
												});		
											});		
										});		
									});		
								});		
							});		
						});
					}
					else if(_baseSash._pathWayType == "01-12-21-302")
					{
						// Four entries are needed here.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Elements 0 to 3 make full trips strictly in order.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{							
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
									{
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
										{					
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{							
												DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
												{
													DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
													{
													});		
												});		
											});		
										});		
									});		
								});		
							});		
						});
					}
					else if(_baseSash._pathWayType == "01-12-23-301-402")
					{
						// Five entries are needed here.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Elements 0, 1 and 2 make full trips in turn. Element 3 then goes out and
						// is held while element 4 goes out and back, and element 3 returns last.
						// That is ten steps.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{							
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
									{
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
										{					
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{							
												DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
												{
													// Element 4 starts while element 3 is still out.
													DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[4]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[4]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
													{
														DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[4]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[4]._sashLeaf).P1M.x, 1).OnComplete(()=>
														{
															// Element 3's return is the final move, after
															// element 4 is back.
															DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
															{
															});		
														});		
													});		
												});		
											});		
										});		
									});		
								});		
							});		
						});
					}
					else if(_baseSash._pathWayType == "02-11-20-300")
					{
						// Four entries are needed here.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Elements 0 to 3 make full trips strictly in order.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{							
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
									{
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
										{					
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{							
												DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
												{
													DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
													{
													});		
												});		
											});		
										});		
									});		
								});		
							});		
						});
					}
					else if(_baseSash._pathWayType == "02-11-20-300-422")
					{
						// Five entries are needed here.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Elements 0 to 4 make full trips strictly in order. That is ten steps.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{							
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
									{
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
										{					
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{							
												DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
												{
													DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
													{
														DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[4]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[4]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
														{
															DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[4]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[4]._sashLeaf).P1M.x, 1).OnComplete(()=>
															{														
															});		
														});		
													});		
												});		
											});		
										});		
									});		
								});		
							});		
						});
					}
					else if(_baseSash._pathWayType == "02-11-20-322")
					{
						// Four entries are needed here.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Elements 0 to 3 make full trips strictly in order.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{							
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
									{
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
										{					
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{							
												DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
												{
													DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
													{
													});		
												});		
											});		
										});		
									});		
								});		
							});		
						});
					}	
					else if(_baseSash._pathWayType == "02-11-20-331-442")
					{
						// Five entries are needed here.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Elements 0 to 4 make full trips strictly in order.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{							
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
									{
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
										{					
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{							
												DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
												{
													DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
													{
														DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[4]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[4]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
														{
															DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[4]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[4]._sashLeaf).P1M.x, 1).OnComplete(()=>
															{
															});		
														});		
													});		
												});		
											});		
										});		
									});		
								});		
							});		
						});
					}	
					else if(_baseSash._pathWayType == "02-11-21-300")
					{
						// Four entries are needed here.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Element 0 makes a full trip. Element 1 goes out and is held while
						// element 2 makes a full trip. Element 1 then returns, and element 3 makes
						// a full trip. That is eight steps.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{							
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
									{									
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1).OnComplete(()=>
										{
											// Element 1 comes back only once element 2 has
											// returned.
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{									
												DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
												{
													DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
													{
													});		
												});		
											});		
										});		
									});		
								});		
							});		
						});
					}
					else if(_baseSash._pathWayType == "02-11-22-300-402")
					{
						// Five entries are needed here.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Elements 0 to 4 make full trips strictly in order.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{							
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
									{
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
										{					
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{							
												DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
												{
													DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
													{
														DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[4]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[4]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
														{
															DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[4]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[4]._sashLeaf).P1M.x, 1).OnComplete(()=>
															{
															});		
														});		
													});		
												});		
											});		
										});		
									});		
								});		
							});		
						});
					}	
					else if(_baseSash._pathWayType == "03-12-21-300-401")
					{
						// Five entries are needed here.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Elements 0, 1 and 2 make full trips in turn. Element 4 then goes out and
						// is held while element 3 makes a full trip, and element 4 returns last.
						// That is ten steps.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{							
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
									{
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
										{			
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{							
												// Index 4 moves before index 3 here, the reverse of
												// the sorted order.
												DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[4]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[4]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
												{
													DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
													{
														DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
														{
															// Element 4's return ends the chain, after element 3
															// is back.
															DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[4]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[4]._sashLeaf).P1M.x, 1).OnComplete(()=>
															{
															});		
														});		
													});		
												});		
											});		
										});		
									});		
								});		
							});		
						});
					}	
					else
					{					
						// Any Count-3 string not listed above falls back to the shared routine
						// with 3, so this group always starts some movement.
						DoSashTweenMove(_baseSash,3);
					}
				}
				else if(_baseSash.Count == 4)
				{				
					// This group has no default branch, so a Count-4 sash with an unlisted string
					// plays nothing. Each step here starts two or three tweens in the same frame
					// instead of one.
					if(_baseSash._pathWayType == "00-11-21-30")
					{
						// Four entries are needed here.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// This tween gets no callback. The chain continues from its partner on the
						// next line instead.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1);
						// Both tweens last one second and start together, so they finish together.
						// The next step therefore waits on this one alone. If the two durations
						// differed, the chain would follow only this tween.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{
							// The pair moves back together.
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1);
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								// The second pair starts only after the first pair is back at
								// P1M.x.
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1);
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1);
									// This step brings the second pair back, and the chain then
									// ends. There are four steps in all, about four seconds.
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
									{
									});
								});
							});
						});
					}
					else if(_baseSash._pathWayType == "00-11-21-30-420-523")
					{
						// Six entries are needed here.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Pairs {0,1}, {2,3} and {4,5} each go out together and then back
						// together, one pair after another. That is six steps.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1);
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1);
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1);
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1);
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
									{
										// Indices 4 and 5 are first read here, about four seconds
										// in, so a four-element list plays two pairs and then
										// throws.
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[4]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[4]._sashLeaf).EndP1M.x, 1);
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[5]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[5]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
										{
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[4]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[4]._sashLeaf).P1M.x, 1);
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[5]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[5]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{
											});
										});
									});
								});
							});
						});
					}
					else if(_baseSash._pathWayType == "00-11-21-30-421-522")
					{
						// Six entries are needed here. The order matches the previous case.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Pairs {0,1}, {2,3} and {4,5} each go out and back together in turn. That
						// is six steps.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1);
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1);
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1);
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1);
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
									{
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[4]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[4]._sashLeaf).EndP1M.x, 1);
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[5]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[5]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
										{
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[4]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[4]._sashLeaf).P1M.x, 1);
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[5]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[5]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{
											});
										});
									});
								});
							});
						});
					}
					else if(_baseSash._pathWayType == "00-11-22-33")
					{
						// Three entries are needed here. Only indices 0 to 2 are tweened, so any
						// fourth element stays where it is.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// All three start in one frame. Only the third tween's callback continues
						// the chain.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1);
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1);
						// All three tweens are one second long, so they finish together and this
						// callback stands for all three.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{
							// All three return together. The whole case lasts about two seconds.
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1);
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1);
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
							});
						});
					}
					else if(_baseSash._pathWayType == "00-12-22-30-411-512")
					{
						// Six entries are needed here.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Pairs {0,1}, {2,3} and {4,5} each go out and back together, one pair
						// after another.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1);
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1);
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1);
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1);
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
									{
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[4]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[4]._sashLeaf).EndP1M.x, 1);
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[5]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[5]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
										{
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[4]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[4]._sashLeaf).P1M.x, 1);
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[5]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[5]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{
											});
										});
									});
								});
							});
						});
					}
					else if(_baseSash._pathWayType == "01-10-20-31")
					{
						// Four entries are needed here.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Pair {0,1} goes out and back, then pair {2,3} goes out and back. That is
						// four steps.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1);
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1);
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1);
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1);
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
									{
									});
								});
							});
						});
					}
					else if(_baseSash._pathWayType == "01-10-20-31-421-522")
					{
						// Six entries are needed here.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Pairs {0,1}, {2,3} and {4,5} each go out and back together in turn.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1);
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1);
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1);
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1);
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
									{
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[4]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[4]._sashLeaf).EndP1M.x, 1);
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[5]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[5]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
										{
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[4]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[4]._sashLeaf).P1M.x, 1);
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[5]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[5]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{
											});
										});
									});
								});
							});
						});
					}
					else if(_baseSash._pathWayType == "01-12-22-31-401-502")
					{
						// Six entries are needed here.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Pairs {0,1}, {2,3} and {4,5} each go out and back together in turn.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1);
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1);
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1);
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1);
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
									{
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[4]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[4]._sashLeaf).EndP1M.x, 1);
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[5]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[5]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
										{
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[4]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[4]._sashLeaf).P1M.x, 1);
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[5]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[5]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{
											});
										});
									});
								});
							});
						});
					}
					else if(_baseSash._pathWayType == "02-10-20-32-410-513")
					{
						// Six entries are needed here.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Pairs {0,1}, {2,3} and {4,5} each go out and back together in turn.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1);
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1);
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1);
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1);
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
									{
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[4]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[4]._sashLeaf).EndP1M.x, 1);
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[5]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[5]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
										{
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[4]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[4]._sashLeaf).P1M.x, 1);
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[5]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[5]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{
											});
										});
									});
								});
							});
						});
					}
					else if(_baseSash._pathWayType == "02-11-21-32-401-502")
					{
						// Six entries are needed here.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Pairs {0,1}, {2,3} and {4,5} each go out and back together in turn.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1);
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1);
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1);
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
								{
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1);
									DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
									{
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[4]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[4]._sashLeaf).EndP1M.x, 1);
										DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[5]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[5]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
										{
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[4]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[4]._sashLeaf).P1M.x, 1);
											DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[5]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[5]._sashLeaf).P1M.x, 1).OnComplete(()=>
											{
											});
										});
									});
								});
							});
						});
					}
					else if(_baseSash._pathWayType == "03-12-21-30")
					{
						// Three entries are needed here. As in the "00-11-22-33" case, only
						// indices 0 to 2 move, and any fourth element stays put.
						var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

						// Three tweens start in the same frame. The third one's callback drives
						// the return.
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1);
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1);
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
						{
							// All three return together, and the case ends after about two
							// seconds.
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1);
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1);
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1).OnComplete(()=>
							{
							});
						});
					}
				}
			}
			else if (_baseSash.sashType == SashType.ScreenSash)
			{
				// The same split and length-2 filter as in the glass branch. The result again only
				// feeds the log line below.
				var result  = _baseSash._pathWayType.Split('-').ToList();
				result = result.Where(x =>x.Length == 2).ToList();
				Debug.Log("Count:" + result.Count);

				// This branch compares no string at all. Count alone decides what a screen sash
				// does, and any Count other than 2 or 4 plays nothing.
				if(_baseSash.Count == 2)
				{
					// Every Count-2 screen sash passes 2 to the shared routine, whatever its
					// _pathWayType.
					DoSashTweenMove(_baseSash,2);
				}
				else if(_baseSash.Count == 4)
				{
					// Every Count-4 screen sash, whatever its string, uses this paired chain. It
					// needs four entries, each holding a SashLeaf.
					var sashEleList = _baseSash._sashElementList.OrderBy(x=>((SashLeaf)x._sashLeaf).PathWay).ThenBy(x=>x._sashLeaf.P1M.x).ToList();

					// This tween has no callback. The chain continues from its partner, which has
					// the same one-second length.
					DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1);
					// The callback on this partner tween runs once both moves have reached
					// EndP1M.x together.
					DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
					{
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[0]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1);
						DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[1]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(()=>
						{
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1);
							// The second pair moves out only after the first pair is back at
							// P1M.x.
							DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).EndP1M.x, 1).OnComplete(()=>
							{
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[2]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1);
								// The second pair returns, and the chain ends after four steps,
								// about four seconds.
								DG.Tweening.ShortcutExtensions.DOLocalMoveX(sashEleList[3]._sashLeaf.AttachObject.transform, ((SashLeaf)sashEleList[3]._sashLeaf).P1M.x, 1).OnComplete(()=>
								{
								});
							});
						});
					});
				}
			}
		}		
	}
}

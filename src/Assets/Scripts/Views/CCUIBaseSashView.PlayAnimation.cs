/*
 * Plays back the sliding sequence of one sash layout. DoPlayAnimation disables PlayBtn and picks a
 * branch from _baseSash.sashType, _baseSash.Count and an exact match on the _pathWayType string.
 * Each branch then either hands the work to DoSashTweenMove or DoSpecialSashTweenMove, or builds
 * its own chain of DOTween moves. The hand-built branches sort _sashElementList by PathWay and
 * then by P1M.x, so every index in a chain means a sort position. Each step slides a leaf's
 * AttachObject along local x for one second, out to EndP1M.x or back to P1M.x. The next step
 * starts only from the previous tween's OnComplete, and the last callback of every chain sets
 * PlayBtn.interactable back to true. A layout that no branch animates sets it back at once.
 */
using DG.Tweening;
using Assets.Scripts.Db.Bean;
using UnityEngine;
using UnityEngine.UI;
using Color = UnityEngine.Color;
using strange.extensions.mediation.impl;
using Assets.Scripts.Services;
using System.Linq;
using Assets.Scripts.Comm;

namespace Assets.Scripts.Views {
    public partial class CCUIBaseSashView : View {
        /// <summary>
        /// Runs one playback. The branch is chosen by exact, ordinal, case-sensitive string
        /// equality on _pathWayType, so a code that differs by one character or by a trailing space
        /// matches none of the listed cases. On branches that call DoSashTweenMove or
        /// DoSpecialSashTweenMove, this method does not itself set PlayBtn back to interactable. On
        /// every hand-built branch, the final OnComplete does that job.
        /// </summary>
        private void DoPlayAnimation() {
            // Set before any tween is created, so PlayBtn cannot start a second chain on the same
            // transforms while this one is still running. The hand-built chains clear the flag
            // only in their innermost callback, after the last one-second tween has finished.
            PlayBtn.interactable = false;
            // Logs the exact value that every branch below compares with ==. A layout whose code
            // is spelled differently, for example with another separator, shows here as it really
            // is, so a missed match can be read off the console.
            Debug.Log("Code:" + _baseSash._pathWayType);
            // Glass sashes are the only type that looks at _pathWayType. The ScreenSash branch
            // further down chooses its motion from Count alone.
            if (_baseSash.sashType == SashType.GlassSash) {
                var pathParts = _baseSash._pathWayType.Split('-').ToList();
                pathParts = pathParts.Where(x => x.Length == 2).ToList();
                Debug.Log("Count:" + pathParts.Count);
                // Count is read from the sash itself and is never checked against the length of
                // _sashElementList. Several Count 3 codes below index up to sashEleList[4], and
                // several Count 4 codes index up to sashEleList[5], so the list can hold more
                // leaves than Count says.
                if (_baseSash.Count == 2) {
                    // The two plain two-leaf codes go straight to DoSashTweenMove with argument 2.
                    if (_baseSash._pathWayType == "00-11" || _baseSash._pathWayType == "01-10") {
                        DoSashTweenMove(2);
                        // This return is required. The Count 2 group is a run of plain if
                        // statements followed by an unconditional fallback, so without the return,
                        // control would also reach DoSashTweenMove(3) below and start a second
                        // animation.
                        return;
                    }
                    // Codes with a third segment, such as "00-11-201", get DoSpecialSashTweenMove
                    // instead. The return after the call again keeps execution from reaching the
                    // fallback.
                    if (_baseSash._pathWayType == "00-11-201" || _baseSash._pathWayType == "01-10-200") {
                        DoSpecialSashTweenMove();
                        return;
                    }

                    // Fallback for every other Count 2 code. For example, "00-12" matches neither
                    // test above, lands here and is animated with argument 3 rather than 2.
                    DoSashTweenMove(3);
                }
                else if (_baseSash.Count == 3) {
                    // These two codes use the shared DoSashTweenMove(3) with no custom ordering.
                    // The Count 3 group is a single else-if chain, so unlike the Count 2 group it
                    // needs no return to stop at its fallback.
                    if (_baseSash._pathWayType == "00-11-22" || _baseSash._pathWayType == "02-11-20") {
                        DoSashTweenMove(3);
                    }
                    else if (_baseSash._pathWayType == "00-10-21") {
                        // The two-key sort decides what each index means. Leaves are ordered by
                        // PathWay first; leaves with equal PathWay are ordered by ascending local
                        // P1M.x. The cast to SashLeaf throws InvalidCastException for any
                        // _sashLeaf of another type. ToList materialises the order once, so every
                        // closure below indexes the same list.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        // Six one-second steps give a six-second run: leaf 0 goes out and back,
                        // leaf 2 goes out, leaf 1 goes out and back, and leaf 2 comes back last.
                        // Leaf 2 therefore waits at EndP1M.x through all of leaf 1's travel.
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            // Each step is created inside the previous tween's OnComplete. That
                            // nesting is what makes leaf 0 reach EndP1M.x before it turns back to
                            // P1M.x; nothing else in the code orders the moves.
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                // Leaf 2 opens here, before leaf 1, and is not closed until the
                                // sixth step.
                                sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                        // Leaf 1 returns while leaf 2 is still open; leaf 2 is
                                        // closed only in the next callback.
                                        sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                            sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                // Runs one second after the sixth tween starts, six
                                                // seconds after the first. If a tween in the chain
                                                // is killed before it completes, DOTween does not
                                                // fire its OnComplete, so the remaining steps and
                                                // this line do not run.
                                                PlayBtn.interactable = true;
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    }
                    else if (_baseSash._pathWayType == "00-11-20") {
                        // Plain sequential order over three sorted leaves. Leaves 0, 1 and 2 each
                        // go out to EndP1M.x and back to P1M.x before the next one starts, for six
                        // one-second steps in all.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        // Only one leaf moves at a time in this chain; each out/back pair finishes
                        // before the next index is touched.
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                        sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                            sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                // Reached after six seconds, when leaf 2 is back at
                                                // P1M.x.
                                                PlayBtn.interactable = true;
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    }
                    else if (_baseSash._pathWayType == "00-11-20-320") {
                        // Same one-leaf-at-a-time pattern extended to four sorted leaves, 0
                        // through 3, giving eight one-second steps. Index 3 requires at least four
                        // entries in _sashElementList even though Count is 3; with fewer, the
                        // indexer throws ArgumentOutOfRangeException when that callback runs.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                        sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                            sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                // The fourth leaf starts only after leaf 2 is back
                                                // at P1M.x, six seconds into the run.
                                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                    sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                        // Re-enables the button after eight seconds.
                                                        PlayBtn.interactable = true;
                                                    });
                                                });
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    }
                    else if (_baseSash._pathWayType == "00-11-20-320-422") {
                        // Five sorted leaves, 0 through 4, each out and back in turn: ten steps,
                        // ten seconds. The list must hold at least five entries for
                        // sashEleList[4].
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                        sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                            sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                    sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                        // The last leaf, index 4, opens only after the first
                                                        // eight steps have completed.
                                                        sashEleList[4]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[4]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                            sashEleList[4]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[4]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                                // Reached ten seconds after the first tween started.
                                                                PlayBtn.interactable = true;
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
                    else if (_baseSash._pathWayType == "00-11-21") {
                        // The order here overlaps two leaves. Leaf 0 goes out, leaf 1 goes out,
                        // leaf 1 comes back, then leaf 0 comes back; after that, leaf 2 goes out
                        // and back. Leaf 0 stays at EndP1M.x through all of leaf 1's travel. The
                        // whole run takes six seconds.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        // Leaf 0 opens first, and its return is held back until step four.
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            // Leaf 1 starts from leaf 0's callback, while leaf 0 is still at
                            // EndP1M.x.
                            sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                    // Leaf 0 returns only after leaf 1 is back at P1M.x, three
                                    // seconds in.
                                    sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                        sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                            sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                // Reached after six seconds, when leaf 2 has closed
                                                // again.
                                                PlayBtn.interactable = true;
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    }
                    else if (_baseSash._pathWayType == "00-11-21-320") {
                        // Leaf 0 goes out and back. Then leaf 1 goes out, leaf 2 goes out, leaf 2
                        // comes back and leaf 1 comes back. Finally leaf 3 goes out and back. That
                        // is eight one-second steps; leaves 1 and 2 nest, with 2 moving while 1
                        // stays open.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                // Leaf 1 opens and stays open until leaf 2 has made its full
                                // out-and-back trip.
                                sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                        sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                            // Leaf 1 closes here, five seconds in, after leaf 2's
                                            // return at step five.
                                            sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                // Leaf 3 runs last, alone, as steps seven and eight.
                                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                    sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                        PlayBtn.interactable = true;
                                                    });
                                                });
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    }
                    else if (_baseSash._pathWayType == "00-11-22-302") {
                        // Sequential out-and-back over four sorted leaves, 0 to 3, eight seconds
                        // in total. Index 3 needs a fourth entry in the sorted list.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                        sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                            sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                    sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                        // Reached eight seconds after the first step.
                                                        PlayBtn.interactable = true;
                                                    });
                                                });
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    }
                    else if (_baseSash._pathWayType == "00-11-22-302-420") {
                        // Sequential out-and-back over five sorted leaves, 0 to 4, ten seconds in
                        // total. The list must have at least five entries although this is the
                        // Count 3 group.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                        sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                            sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                    sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                        // Index 4 is the fifth sort position; its
                                                        // out-and-back makes up steps nine and ten.
                                                        sashEleList[4]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[4]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                            sashEleList[4]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[4]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                                // Reached after all ten one-second steps.
                                                                PlayBtn.interactable = true;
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
                    else if (_baseSash._pathWayType == "00-11-22-320") {
                        // Four sorted leaves, each fully out and back before the next, in index
                        // order 0, 1, 2, 3; eight seconds.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                        sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                            sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                    sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                        // Reached after the eighth step returns leaf 3 to
                                                        // P1M.x.
                                                        PlayBtn.interactable = true;
                                                    });
                                                });
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    }
                    else if (_baseSash._pathWayType == "00-11-22-340-431") {
                        // Five sorted leaves in strict index order, one at a time, out and back;
                        // ten steps and ten seconds before the button is enabled again.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                        sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                            sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                    sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                        // The fifth leaf begins eight seconds in, after leaf
                                                        // 3 is back at P1M.x.
                                                        sashEleList[4]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[4]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                            sashEleList[4]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[4]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                                // Reached ten seconds after the start.
                                                                PlayBtn.interactable = true;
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
                    else if (_baseSash._pathWayType == "01-10-20") {
                        // Leaf 0 goes out and back. Then leaf 1 goes out and leaf 2 goes out, leaf
                        // 2 comes back, and leaf 1 comes back last. That is six steps; leaf 1
                        // stays at EndP1M.x for the three seconds in which leaf 2 moves.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                // Leaf 1 opens without closing; its return waits until leaf 2 has
                                // completed both moves.
                                sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                        sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                            // Leaf 1 closes as the sixth step, and only its
                                            // callback ends the chain.
                                            sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                PlayBtn.interactable = true;
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    }
                    else if (_baseSash._pathWayType == "01-10-21") {
                        // Plain sequential order over three sorted leaves, each out and back
                        // before the next; six seconds.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                        sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                            sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                // Reached after leaf 2 is back at P1M.x.
                                                PlayBtn.interactable = true;
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    }
                    else if (_baseSash._pathWayType == "01-10-21-320") {
                        // Four sorted leaves moved one after another, each out to EndP1M.x and
                        // back; eight seconds in total.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                        sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                            sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                    sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                        // Reached eight seconds after the start.
                                                        PlayBtn.interactable = true;
                                                    });
                                                });
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    }
                    else if (_baseSash._pathWayType == "01-10-21-320-422") {
                        // Five sorted leaves moved one after another; ten seconds in total.
                        // sashEleList[4] requires a fifth entry.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                        sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                            sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                    sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                        sashEleList[4]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[4]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                            sashEleList[4]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[4]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                                // Reached ten seconds after the start.
                                                                PlayBtn.interactable = true;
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
                    else if (_baseSash._pathWayType == "01-10-21-321") {
                        // Four sorted leaves, one at a time in index order, eight one-second
                        // steps.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                        sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                            sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                    sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                        // Reached after the eighth step.
                                                        PlayBtn.interactable = true;
                                                    });
                                                });
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    }
                    else if (_baseSash._pathWayType == "01-10-21-322") {
                        // Four sorted leaves, one at a time in index order, eight one-second
                        // steps.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                        sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                            sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                    sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                        // Reached after the eighth step.
                                                        PlayBtn.interactable = true;
                                                    });
                                                });
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    }
                    else if (_baseSash._pathWayType == "01-11-20-322") {
                        // Leaf 0 goes out and back first. Then leaf 2 goes out before leaf 1, leaf
                        // 1 goes out and back, and leaf 2 comes back. Leaf 3 goes out and back
                        // last. Note that index 2 opens before index 1 even though it sorts later;
                        // the sequence uses sort positions, not physical order.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                // Index 2, not index 1, is the third step here.
                                sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                        sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                            // Leaf 2 closes only after leaf 1 has returned, at the
                                            // six-second mark.
                                            sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                    sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                        // Reached after eight seconds.
                                                        PlayBtn.interactable = true;
                                                    });
                                                });
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    }
                    else if (_baseSash._pathWayType == "01-11-22-302") {
                        // Same step order as the "01-11-20-322" case: 0 out and back; then 2 out,
                        // 1 out and back, 2 back; then 3 out and back. That is eight seconds in
                        // all.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                // Leaf 2 is opened ahead of leaf 1 and held open while leaf 1
                                // moves.
                                sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                        sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                            sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                    sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                        // Reached eight seconds after the first step.
                                                        PlayBtn.interactable = true;
                                                    });
                                                });
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    }
                    else if (_baseSash._pathWayType == "01-12-21-300") {
                        // Four sorted leaves, each out and back in index order, eight seconds.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                        sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                            sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                    sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                        // Reached after the eighth step.
                                                        PlayBtn.interactable = true;
                                                    });
                                                });
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    }
                    else if (_baseSash._pathWayType == "01-12-21-301") {
                        // Four sorted leaves, each out and back in index order, eight seconds.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                        sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                            sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                    sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                        // Reached after the eighth step.
                                                        PlayBtn.interactable = true;
                                                    });
                                                });
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    }
                    else if (_baseSash._pathWayType == "01-12-21-302") {
                        // Four sorted leaves, each out and back in index order, eight seconds.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                        sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                            sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                    sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                        // Reached after the eighth step.
                                                        PlayBtn.interactable = true;
                                                    });
                                                });
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    }
                    else if (_baseSash._pathWayType == "01-12-23-301-402") {
                        // Leaves 0, 1 and 2 each go out and back in turn. Then leaf 3 goes out,
                        // leaf 4 goes out and back, and leaf 3 comes back last. That is ten steps,
                        // and leaf 3 stays open for the two seconds in which leaf 4 moves.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                        sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                            sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                // Leaf 3 opens here, and its return is deferred to
                                                // the final step.
                                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                    sashEleList[4]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[4]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                        sashEleList[4]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[4]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                            // Leaf 3 closes after leaf 4 is back at P1M.x, nine
                                                            // seconds in.
                                                            sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                                // Reached ten seconds after the start.
                                                                PlayBtn.interactable = true;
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
                    else if (_baseSash._pathWayType == "02-11-20-300") {
                        // Four sorted leaves moved strictly one at a time, out and back in index
                        // order; eight seconds.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                        sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                            sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                    sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                        // Reached after the eighth step.
                                                        PlayBtn.interactable = true;
                                                    });
                                                });
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    }
                    else if (_baseSash._pathWayType == "02-11-20-300-422") {
                        // Five sorted leaves moved strictly one at a time, out and back in index
                        // order; ten seconds, with at least five list entries required.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                        sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                            sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                    sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                        sashEleList[4]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[4]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                            sashEleList[4]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[4]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                                // Reached after the tenth step.
                                                                PlayBtn.interactable = true;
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
                    else if (_baseSash._pathWayType == "02-11-20-322") {
                        // Four sorted leaves, out and back in index order; eight seconds.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                        sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                            sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                    sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                        // Reached after the eighth step.
                                                        PlayBtn.interactable = true;
                                                    });
                                                });
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    }
                    else if (_baseSash._pathWayType == "02-11-20-331-442") {
                        // Five sorted leaves, out and back in index order; ten seconds.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                        sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                            sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                    sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                        sashEleList[4]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[4]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                            sashEleList[4]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[4]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                                // Reached after the tenth step.
                                                                PlayBtn.interactable = true;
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
                    else if (_baseSash._pathWayType == "02-11-21-300") {
                        // Leaf 0 goes out and back. Then leaf 1 goes out, leaf 2 goes out and
                        // back, and leaf 1 comes back. Leaf 3 goes out and back last. Leaf 1 is
                        // held open for the two seconds leaf 2 moves, and the whole run is eight
                        // seconds.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                // Leaf 1 opens and waits at EndP1M.x until leaf 2 has returned.
                                sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                        sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                            // Leaf 1 closes as step six, after which leaf 3 runs
                                            // alone.
                                            sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                    sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                        // Reached after the eighth step.
                                                        PlayBtn.interactable = true;
                                                    });
                                                });
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    }
                    else if (_baseSash._pathWayType == "02-11-22-300-402") {
                        // Five sorted leaves, out and back in index order; ten seconds.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                        sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                            sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                    sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                        sashEleList[4]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[4]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                            sashEleList[4]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[4]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                                // Reached after the tenth step.
                                                                PlayBtn.interactable = true;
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
                    else if (_baseSash._pathWayType == "03-12-21-300-401") {
                        // Leaves 0, 1 and 2 each go out and back in turn. Then leaf 4 goes out
                        // before leaf 3, leaf 3 goes out and back, and leaf 4 comes back last.
                        // That is ten steps; the higher sort position opens first and closes last.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                        sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                            sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                // Index 4 opens ahead of index 3, six seconds in.
                                                sashEleList[4]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[4]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                    sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                                        sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                            // Leaf 4 closes after leaf 3 has returned, nine
                                                            // seconds in.
                                                            sashEleList[4]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[4]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                                // Reached ten seconds after the start.
                                                                PlayBtn.interactable = true;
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
                    else {
                        // Fallback for every Count 3 code not listed above. For example,
                        // "00-12-21" is not matched by any test and is animated with
                        // DoSashTweenMove(3).
                        DoSashTweenMove(3);
                    }
                }
                else if (_baseSash.Count == 4) {
                    // The Count 4 group moves leaves in pairs rather than one at a time, and its
                    // fallback else only enables PlayBtn again.
                    if (_baseSash._pathWayType == "00-11-21-30") {
                        // Same PathWay-then-P1M.x sort as the Count 3 cases, so the pairs below
                        // are pairs of sort positions.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        // Leaf 0 gets no OnComplete; it runs side by side with leaf 1, and the
                        // chain advances from leaf 1's callback alone. This works only because
                        // both tweens last exactly 1f; a longer duration on leaf 0 would leave it
                        // still moving when the next pair starts.
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f);
                        // Pairs (0,1) then (2,3), each out and back together: four one-second
                        // stages, four seconds in total.
                        sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f);
                            sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                // The second pair starts two seconds in, once leaf 1, and by equal
                                // duration leaf 0, is back at P1M.x.
                                sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f);
                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f);
                                    sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                        // Reached four seconds after the start, on leaf 3's
                                        // return.
                                        PlayBtn.interactable = true;
                                    });
                                });
                            });
                        });
                    }
                    else if (_baseSash._pathWayType == "00-11-21-30-420-523") {
                        // Three pairs, (0,1), (2,3) and (4,5), each out and back together; six
                        // stages and six seconds. sashEleList[5] needs six entries in the list
                        // although Count is 4.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        // Only the second leaf of each pair carries the callback; the pair's equal
                        // one-second durations keep both ends in step.
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f);
                        sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f);
                            sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f);
                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f);
                                    sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                        // Third pair, started four seconds in.
                                        sashEleList[4]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[4]._sashLeaf).EndP1M.x, 1f);
                                        sashEleList[5]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[5]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                            sashEleList[4]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[4]._sashLeaf).P1M.x, 1f);
                                            sashEleList[5]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[5]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                // Reached six seconds after the start.
                                                PlayBtn.interactable = true;
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    }
                    else if (_baseSash._pathWayType == "00-11-21-30-421-522") {
                        // Same three-pair pattern as the previous case: (0,1), (2,3), (4,5), each
                        // out and back together, six seconds, six list entries required.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f);
                        sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f);
                            sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f);
                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f);
                                    sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                        // Third pair, started four seconds in.
                                        sashEleList[4]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[4]._sashLeaf).EndP1M.x, 1f);
                                        sashEleList[5]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[5]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                            sashEleList[4]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[4]._sashLeaf).P1M.x, 1f);
                                            sashEleList[5]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[5]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                // Reached six seconds after the start.
                                                PlayBtn.interactable = true;
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    }
                    else if (_baseSash._pathWayType == "00-11-22-33") {
                        // Only the first three sorted leaves move, all at once, out and back;
                        // index 3 is never touched by this branch. The run takes two seconds.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        // Leaves 0 and 1 run without callbacks alongside leaf 2, whose OnComplete
                        // alone drives the next stage.
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f);
                        sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f);
                        // All three tweens share the 1f duration, so leaf 2's completion also
                        // marks the end of the other two.
                        sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f);
                            sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f);
                            // The return stage again relies on leaf 2's callback for all three
                            // leaves.
                            sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                // Reached two seconds after the start.
                                PlayBtn.interactable = true;
                            });
                        });
                    }
                    else if (_baseSash._pathWayType == "00-12-22-30-411-512") {
                        // Three pairs, (0,1), (2,3) and (4,5), each out and back together: six
                        // seconds, and six list entries required.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f);
                        sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f);
                            sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f);
                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f);
                                    sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                        // Third pair, started four seconds in.
                                        sashEleList[4]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[4]._sashLeaf).EndP1M.x, 1f);
                                        sashEleList[5]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[5]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                            sashEleList[4]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[4]._sashLeaf).P1M.x, 1f);
                                            sashEleList[5]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[5]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                // Reached six seconds after the start.
                                                PlayBtn.interactable = true;
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    }
                    else if (_baseSash._pathWayType == "01-10-20-31") {
                        // Two pairs, (0,1) then (2,3), each out and back together; four seconds.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f);
                        sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f);
                            sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                // Second pair, started two seconds in.
                                sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f);
                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f);
                                    sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                        // Reached four seconds after the start.
                                        PlayBtn.interactable = true;
                                    });
                                });
                            });
                        });
                    }
                    else if (_baseSash._pathWayType == "01-10-20-31-421-522") {
                        // Three pairs, (0,1), (2,3) and (4,5), out and back together; six seconds,
                        // six list entries required.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f);
                        sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f);
                            sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f);
                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f);
                                    sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                        // Third pair, started four seconds in.
                                        sashEleList[4]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[4]._sashLeaf).EndP1M.x, 1f);
                                        sashEleList[5]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[5]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                            sashEleList[4]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[4]._sashLeaf).P1M.x, 1f);
                                            sashEleList[5]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[5]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                // Reached six seconds after the start.
                                                PlayBtn.interactable = true;
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    }
                    else if (_baseSash._pathWayType == "01-12-22-31-401-502") {
                        // Three pairs, (0,1), (2,3) and (4,5), out and back together; six seconds,
                        // six list entries required.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f);
                        sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f);
                            sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f);
                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f);
                                    sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                        // Third pair, started four seconds in.
                                        sashEleList[4]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[4]._sashLeaf).EndP1M.x, 1f);
                                        sashEleList[5]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[5]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                            sashEleList[4]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[4]._sashLeaf).P1M.x, 1f);
                                            sashEleList[5]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[5]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                // Reached six seconds after the start.
                                                PlayBtn.interactable = true;
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    }
                    else if (_baseSash._pathWayType == "02-10-20-32-410-513") {
                        // Three pairs, (0,1), (2,3) and (4,5), out and back together; six seconds,
                        // six list entries required.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f);
                        sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f);
                            sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f);
                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f);
                                    sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                        // Third pair, started four seconds in.
                                        sashEleList[4]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[4]._sashLeaf).EndP1M.x, 1f);
                                        sashEleList[5]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[5]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                            sashEleList[4]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[4]._sashLeaf).P1M.x, 1f);
                                            sashEleList[5]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[5]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                // Reached six seconds after the start.
                                                PlayBtn.interactable = true;
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    }
                    else if (_baseSash._pathWayType == "02-11-21-32-401-502") {
                        // Three pairs, (0,1), (2,3) and (4,5), out and back together; six seconds,
                        // six list entries required.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f);
                        sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f);
                            sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f);
                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                    sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f);
                                    sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                        // Third pair, started four seconds in.
                                        sashEleList[4]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[4]._sashLeaf).EndP1M.x, 1f);
                                        sashEleList[5]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[5]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                            sashEleList[4]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[4]._sashLeaf).P1M.x, 1f);
                                            sashEleList[5]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[5]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                                // Reached six seconds after the start.
                                                PlayBtn.interactable = true;
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    }
                    else if (_baseSash._pathWayType == "03-12-21-30") {
                        // Like "00-11-22-33": sorted leaves 0, 1 and 2 go out together and come
                        // back together, index 3 is left where it is, and the run lasts two
                        // seconds.
                        var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                            .ThenBy(x => x._sashLeaf.P1M.x)
                            .ToList();
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f);
                        sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f);
                        // Only leaf 2's tween carries OnComplete; leaves 0 and 1 finish at the
                        // same moment because all three use 1f.
                        sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f);
                            sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f);
                            sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                // Reached two seconds after the start.
                                PlayBtn.interactable = true;
                            });
                        });
                    }
                    else {
                        PlayBtn.interactable = true;
                    }
                }
                else {
                    PlayBtn.interactable = true;
                }
            }
            else if (_baseSash.sashType == SashType.ScreenSash) {
                var pathParts = _baseSash._pathWayType.Split('-').ToList();
                pathParts = pathParts.Where(x => x.Length == 2).ToList();
                Debug.Log("Count:" + pathParts.Count);
                // Screen sashes with Count 2 always use DoSashTweenMove(2), whatever _pathWayType
                // holds.
                if (_baseSash.Count == 2) {
                    DoSashTweenMove(2);
                }
                else if (_baseSash.Count == 4) {
                    // For Count 4 the path code is not consulted: every such screen sash gets the
                    // same two-pair motion over the PathWay-then-P1M.x sort.
                    var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf) x._sashLeaf).PathWay)
                        .ThenBy(x => x._sashLeaf.P1M.x)
                        .ToList();
                    // Pairs (0,1) then (2,3) go out and back together, each stage driven by the
                    // second leaf's callback; four seconds in total.
                    sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).EndP1M.x, 1f);
                    sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[0]._sashLeaf).P1M.x, 1f);
                        sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[1]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                            // Second pair, started two seconds in.
                            sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).EndP1M.x, 1f);
                            sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).EndP1M.x, 1f).OnComplete(() => {
                                sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[2]._sashLeaf).P1M.x, 1f);
                                sashEleList[3]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf) sashEleList[3]._sashLeaf).P1M.x, 1f).OnComplete(() => {
                                    // Reached four seconds after the start, when leaf 3 is back at
                                    // P1M.x.
                                    PlayBtn.interactable = true;
                                });
                            });
                        });
                    });
                }
                else {
                    PlayBtn.interactable = true;
                }
            }
        }
    }
}

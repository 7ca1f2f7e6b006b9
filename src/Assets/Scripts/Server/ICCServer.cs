/*
 * Server calls for factory and solution data; AddSolution and RequestSolutionData report a bool
 * through callbacks, and index defaults to 1.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Models;

namespace Assets.Scripts.Server {
	public interface ICCServer {
		void RequestFactoryData();
		void RequestSolutionData(Action<bool> result, int index = 1);
		void AddSolution(AddSolutionData solutionData, Action<bool> result);
		void ConfirmSolution(int solutionID);
		void DelSolutions(List<int> solutionList, Action action);
		void DelSolutionMaps(int solutionID, List<Guid> maps);
	}
}
